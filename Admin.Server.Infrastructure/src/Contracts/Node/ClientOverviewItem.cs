/*
 * Describes one client for an overview as a flat data contract: alias, update flags, engine
 * versions and dates, network settings, OS details, scan statistics, tenant and heartbeat. The
 * serializer writes members without an Order value in alphabetical order, so the order of the
 * properties here has no effect on the wire. Each property name is also its element name, so
 * renaming one breaks senders and receivers built against the old contract. NetgroupType comes in
 * through a static using of the TabNetgroup model, and Tenant uses the TenantContract type, so
 * both must stay serializable.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for Client overview data item
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ClientOverviewItem
    {
        [DataMember]
        public string Alias { get; set; }
        [DataMember]
        public bool AutoUpdateProgram { get; set; }
        [DataMember]
        public bool AutoUpdateVirusDb { get; set; }
        [DataMember]
        public int BatteryStatus { get; set; }
        [DataMember]
        public int Capabilities { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public string DhcpServer { get; set; }
        [DataMember]
        public string Dns { get; set; }
        [DataMember]
        public string Domain { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so a missing engine date cannot be told apart and shows up as
        /// default(DateTime), which is DateTime.MinValue; Engine2Date works the same way.
        /// </summary>
        [DataMember]
        public DateTime Engine1Date { get; set; }
        [DataMember]
        public int Engine1Status { get; set; }
        [DataMember]
        public string Engine1Version { get; set; }
        [DataMember]
        public DateTime Engine2Date { get; set; }
        [DataMember]
        public int Engine2Status { get; set; }
        [DataMember]
        public string Engine2Version { get; set; }
        [DataMember]
        public string Gateway { get; set; }
        [DataMember]
        public string Group { get; set; }
        [DataMember]
        public string Ipv4 { get; set; }
        [DataMember]
        public string Ipv6 { get; set; }
        [DataMember]
        public string Language { get; set; }
        /// <summary>
        /// Nullable, so "never accessed" can be sent as null rather than as a sentinel date;
        /// LastHeartbeat follows the same pattern.
        /// </summary>
        [DataMember]
        public DateTime? LastAccess { get; set; }
        [DataMember]
        public string LastActiveUser { get; set; }
        [DataMember]
        public string MacAddress { get; set; }
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public int NetgroupId { get; set; }
        /// <summary>
        /// Uses the NetgroupType enum from TabNetgroup; adding or renaming enum values changes what
        /// the serializer can round-trip.
        /// </summary>
        [DataMember]
        public NetgroupType NetgroupType { get; set; }
        [DataMember]
        public string NetworkInterfaceName { get; set; }
        /// <summary>
        /// Counters use ulong? so they can exceed the int range and still be null when no
        /// statistics exist; NumberVirusFound is typed the same way.
        /// </summary>
        [DataMember]
        public ulong? NumberScannedFiles { get; set; }
        [DataMember]
        public ulong? NumberVirusFound { get; set; }
        [DataMember]
        public int? OsFlags { get; set; }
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
        [DataMember]
        public int PlatformId { get; set; }
        [DataMember]
        public string PrimaryWins { get; set; }
        [DataMember]
        public string ProgramVersion { get; set; }
        [DataMember]
        public int RebootMode { get; set; }
        [DataMember]
        public string ScanServer { get; set; }
        [DataMember]
        public string SecondaryWins { get; set; }
        /// <summary>
        /// StatisticFrom and StatisticTo are separate nullable dates; the contract does not require
        /// both to be set or that From is not later than To.
        /// </summary>
        [DataMember]
        public DateTime? StatisticFrom { get; set; }
        [DataMember]
        public DateTime? StatisticTo { get; set; }
        [DataMember]
        public string SubnetMask { get; set; }
        [DataMember]
        public string SubnetMms { get; set; }
        /// <summary>
        /// The whole tenant contract is nested here, while Node and SoftwareInventoryItem carry
        /// only a long? TenantId.
        /// </summary>
        [DataMember]
        public TenantContract Tenant { get; set; }
        [DataMember]
        public bool IsRebootRequired { get; set; }
        [DataMember]
        public string OsFeatureVersion { get; set; }
        [DataMember]
        public string SPackInfo { get; set; }
        [DataMember]
        public DateTime? LastHeartbeat { get; set; }
        [DataMember]
        public bool FoundMatchingFeatureVersion { get; set; }
        [DataMember]
        public string SysSecVersion { get; set; }
    }
}
