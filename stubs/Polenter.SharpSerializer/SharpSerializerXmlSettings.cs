// Stand-in for Polenter.SharpSerializer: only the types and members the project uses.
using System;
using System.Collections.Generic;

namespace Polenter.Serialization
{
    public sealed class SharpSerializerXmlSettings
    {
        public bool IncludeAssemblyVersionInTypeName { get; set; } = true;

        public bool IncludeCultureInTypeName { get; set; } = true;

        public bool IncludePublicKeyTokenInTypeName { get; set; } = true;

        public AdvancedSharpSerializerXmlSettings AdvancedSettings { get; } = new AdvancedSharpSerializerXmlSettings();
    }
}
