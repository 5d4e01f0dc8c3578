/*
 * Describes one client found by a search: its group path, IP, name, netgroup id, install and
 * authorization state, type, group types and program version.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for client search item
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ClientSearchItem
    {
        [DataMember]
        public string GroupPath { get; set; }
        [DataMember]
        public string IP { get; set; }
        [DataMember]
        public bool IsClientInstalled { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Nullable, unlike NetgroupId in most other contracts here, so a search result can carry
        /// no netgroup id at all.
        /// </summary>
        [DataMember]
        public int? NetgroupId { get; set; }
        [DataMember]
        public bool IsAuthorized { get; set; }
        [DataMember]
        public int ClientType { get; set; }
        /// <summary>
        /// Carried as a plain string, not as the NetgroupType enum that ClientOverviewItem and Node
        /// use.
        /// </summary>
        [DataMember]
        public string GroupNetgroupTypes { get; set; }
        [DataMember]
        public string ProgramVersion { get; set; }
    }
}
