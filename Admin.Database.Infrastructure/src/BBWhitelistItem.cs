/*
 * Data contract for one whitelist entry, made of an application and its hash and identified by
 * server name and numeric ID. It also offers a derived IDParam that is left out of serialization.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class BBWhitelistItem
    {
        private IDParam? _idParam;

        [DataMember]
        public int ID { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam
        {
            get
            {
                // Builds the IDParam from ServerName and ID on the first read and caches it in the
                // nullable field; changing ServerName or ID afterwards leaves the cached value as
                // it was.
                return _idParam ?? (_idParam = new IDParam(ServerName, ID)).Value;
            }
        }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string Application { get; set; }

        [DataMember]
        public string Hash { get; set; }
    }
}
