/*
 * Describes one software inventory entry: program, version, publisher, install and uninstall data,
 * flags for updates and details, user SID, a timestamp, installed state and tenant id.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for software inventory item
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class SoftwareInventoryItem
    {
        [DataMember]
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so an entry can carry no parent id, while Id is always an int.
        /// </summary>
        [DataMember]
        public int? ParentId { get; set; }
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public string ProgramName { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string Publisher { get; set; }
        /// <summary>
        /// InstallDate and the DateTime member below are both nullable, so unknown dates stay null
        /// instead of becoming DateTime.MinValue.
        /// </summary>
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
        /// <summary>
        /// Named after its type like the member in SetAutoMoveClientsSettingsParam, but nullable
        /// here.
        /// </summary>
        [DataMember]
        public DateTime? DateTime { get; set; }
        [DataMember]
        public bool Installed { get; set; }
        /// <summary>
        /// Only a long? id, not a nested tenant contract.
        /// </summary>
        [DataMember]
        public long? TenantId { get; set; }
    }
}
