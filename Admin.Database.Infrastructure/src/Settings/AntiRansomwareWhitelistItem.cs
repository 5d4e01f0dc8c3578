/*
 * Holds one anti-ransomware whitelist entry, keyed by server name and numeric ID, and serialized
 * as a data contract.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public class AntiRansomwareWhitelistItem
    {
        /// <summary>
        /// Built from ServerName and ID on first read, then cached and excluded from serialization,
        /// so later changes to either value leave this result unchanged.
        /// </summary>
        [IgnoreDataMember] [XmlIgnore]
        public IDParam IDParam => _idParam ?? (_idParam = new IDParam(ServerName, ID)).Value;
        private IDParam? _idParam;

        [DataMember] public int ID { get; set; }

        [DataMember] public string ServerName { get; set; }

        [DataMember] public string VirusName { get; set; }

        [DataMember] public string FileName { get; set; }

        [DataMember] public string Hash { get; set; }

        [DataMember] public DateTime Created { get; set; }

        [DataMember] public long? TenantId { get; set; }

        public string TenantName { get; set; }
    }
}
