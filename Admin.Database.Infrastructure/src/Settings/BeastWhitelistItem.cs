/*
 * Holds one whitelisted application entry, a path plus a hash, keyed by server name and numeric
 * ID, for data-contract serialization.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public class BeastWhitelistItem
    {
        /// <summary>
        /// Built from ServerName and ID on first read, then cached, so later changes to either
        /// value leave this result unchanged.
        /// </summary>
        [IgnoreDataMember] [XmlIgnore]
        public IDParam IDParam => _idParam ?? (_idParam = new IDParam(ServerName, ID)).Value;
        private IDParam? _idParam;

        [DataMember] public int ID { get; set; }

        [DataMember] public string ServerName { get; set; }

        [DataMember] public string ApplicationPath { get; set; }

        [DataMember] public string Hash { get; set; }

        [DataMember] public long? TenantId { get; set; }

        public string TenantName { get; set; }
    }
}
