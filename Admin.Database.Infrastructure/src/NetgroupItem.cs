/*
 * Describes one netgroup or machine entry on a server as a data contract. It carries an optional
 * numeric ID, the machine name, and operating system details (type, version, service pack, feature
 * version, architecture), plus an AD-client flag. Two derived parameters combine ServerName with
 * ID or MachineName. Both are built on first read and cached in fields that neither serializer
 * writes out.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OsType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.OsType;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class NetgroupItem
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int? ID { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        private IDParam? _idParam;

        /// <summary>
        /// ID is nullable, and GetValueOrDefault turns a missing ID into 0. The result is cached,
        /// so setting ID after the first read does not change it.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam => (IDParam)(_idParam ?? (_idParam = new IDParam(this.ServerName, this.ID.GetValueOrDefault()))); // PRQA S 3985

        [XmlIgnore]
        [IgnoreDataMember]
        private NameParam? _nameParam;

        /// <summary>
        /// Built from ServerName and MachineName on first read; later changes to those properties
        /// are not reflected.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public NameParam NameParam => (NameParam)(_nameParam ?? (_nameParam = new NameParam(this.ServerName, this.MachineName))); // PRQA S 3985

        [DataMember]
        public string? Comment { get; set; }

        [DataMember]
        public OsType? OsType { get; set; }

        [DataMember]
        public string? OsServicePack { get; set; }

        [DataMember]
        public string? OsVersion { get; set; }

        [DataMember]
        public OsArchitecture? OsArchitecture { get; set; }

        [DataMember]
        public string? SubnetMms { get; set; }

        [DataMember]
        public bool IsADClient { get; set; }

        [DataMember]
        public string? OsFeatureVersion { get; set; }

        [DataMember]
        public bool FoundMatchingFeatureVersion { get; set; }
    }
}
