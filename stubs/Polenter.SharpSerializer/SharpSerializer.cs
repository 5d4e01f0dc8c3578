// Stand-in for Polenter.SharpSerializer: only the types and members the project uses. It writes
// the object with the framework's DataContractSerializer under a root element naming its type.
using System;
using System.Runtime.Serialization;
using System.Xml;

namespace Polenter.Serialization
{
    public sealed class SharpSerializer
    {
        private readonly SharpSerializerXmlSettings _settings;

        public SharpSerializer(SharpSerializerXmlSettings settings)
        {
            _settings = settings;
        }

        public void Serialize(object data, string filename)
        {
            var type = data.GetType();
            var typeName = _settings.IncludeAssemblyVersionInTypeName ? type.AssemblyQualifiedName : type.FullName + ", " + type.Assembly.GetName().Name;
            using (var writer = XmlWriter.Create(filename, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("SharpSerializer");
                writer.WriteAttributeString("type", typeName);
                // The real SharpSerializer writes its own property-element XML; here the type must
                // suit DataContractSerializer, and the file format differs from the library's.
                new DataContractSerializer(type).WriteObject(writer, data);
                writer.WriteEndElement();
            }
        }

        public object Deserialize(string filename)
        {
            using (var reader = XmlReader.Create(filename))
            {
                reader.MoveToContent();
                var type = Type.GetType(reader.GetAttribute("type"), true);
                reader.ReadStartElement("SharpSerializer");
                return new DataContractSerializer(type).ReadObject(reader);
            }
        }
    }
}
