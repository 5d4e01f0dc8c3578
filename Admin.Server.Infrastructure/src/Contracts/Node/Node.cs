/*
 * Describes a tree node with alias, name, authorization, parent id, subnet and remote scan server,
 * tenant id and OS details. It uses the NetgroupType enum through a static using of TabNetgroup,
 * the same type ClientOverviewItem uses.
 */
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for node
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class Node
    {
        [DataMember]
        public string Alias { get; set; }
        [DataMember]
        public bool Authorized { get; set; }
        [DataMember]
        public string Comment { get; set; }
        /// <summary>
        /// Id is an int, and LongId below is a separate nullable long; the two are not tied
        /// together by the contract.
        /// </summary>
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public long? LongId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public NetgroupType NetgroupType { get; set; }
        /// <summary>
        /// Non-nullable, so a node without a parent cannot send null and must send some int, 0 when
        /// the member is omitted.
        /// </summary>
        [DataMember]
        public int ParentId { get; set; }
        /// <summary>
        /// A nested RemoteScanServerInfo contract, next to SubnetServer, which is a plain string.
        /// </summary>
        [DataMember]
        public RemoteScanServerInfo RemoteScanServer { get; set; }
        [DataMember]
        public string SubnetServer { get; set; }
        /// <summary>
        /// Only the tenant's id as long?, not the full TenantContract that ClientOverviewItem and
        /// HardwareInventoryItem carry.
        /// </summary>
        [DataMember]
        public long? TenantId { get; set; }
        [DataMember]
        public bool HasBeastCapability { get; set; }
        [DataMember]
        public int BatteryStatus { get; set; }
        [DataMember]
        public int PlatformId { get; set; }
        [DataMember]
        public int OsMajorVersion { get; set; }
        [DataMember]
        public int OsMinorVersion { get; set; }
        [DataMember]
        public int OsProductType { get; set; }
        [DataMember]
        public int OsSuiteMask { get; set; }
        [DataMember]
        public string OsBuildNumber { get; set; }
    }
}
