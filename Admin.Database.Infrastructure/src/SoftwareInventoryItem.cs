/*
 * Data contract for one software record on a machine: program name, version, publisher, install
 * date, uninstall string, update and detail flags, user SID, a timestamp, installed state, tenant
 * and an optional ParentID.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class SoftwareInventoryItem
    {
        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// Built from ServerName and ID on the first read and cached in _idParam, so later changes
        /// to either are not seen; it is excluded from both data contract and XML serialization.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public IDParam IDParam
        {
            get
            {
                return _idParam
                    ?? (_idParam = new IDParam(this.ServerName, this.ID)).Value;
            }
        }

        private IDParam? _idParam;

        [DataMember]
        public int? ParentID { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string ProgramName { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Publisher { get; set; }

        [DataMember]
        public DateTime? InstallDate { get; set; }

        [DataMember]
        public string UninstallString { get; set; }

        [DataMember]
        public bool IsUpdate { get; set; }

        [DataMember]
        public bool HasDetails { get; set; }

        [DataMember]
        public string UserSid { get; set; }

        [DataMember]
        public DateTime? DateTime { get; set; }

        [DataMember]
        public bool Installed { get; set; }

        [DataMember]
        public long? TenantId { get; set; }
    }
}
