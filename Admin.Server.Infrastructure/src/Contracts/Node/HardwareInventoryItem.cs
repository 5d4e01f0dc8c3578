/*
 * Describes one machine's hardware inventory: BIOS, board, CPU, memory, system identity, comment,
 * tenant and disk space. Free disk space appears twice, once as a current value and once as a list
 * of StatisticsEntry points. The class is not sealed, so a derived contract could add members, and
 * the serializer writes those after the ones declared here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for hardware inventory data item
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class HardwareInventoryItem
    {
        /// <summary>
        /// Nullable, so an unknown value can be sent as null and is not the same as zero free
        /// space; SysDiskFree works the same way.
        /// </summary>
        [DataMember]
        public int? AllDisksFree { get; set; }
        /// <summary>
        /// A series of date/value points, where each StatisticsEntry Value is an int.
        /// </summary>
        [DataMember]
        public List<StatisticsEntry> AllDisksFreeMBStats { get; set; }
        [DataMember]
        public string BiosRelease { get; set; }
        /// <summary>
        /// Sent as a string, not a DateTime, so the serializer neither parses nor checks the date
        /// format.
        /// </summary>
        [DataMember]
        public string BiosReleaseDate { get; set; }
        [DataMember]
        public string BiosVendor { get; set; }
        [DataMember]
        public string BiosVersion { get; set; }
        [DataMember]
        public string BoardManufacturer { get; set; }
        [DataMember]
        public string BoardProduct { get; set; }
        [DataMember]
        public string BoardVersion { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public string CpuIdentifier { get; set; }
        [DataMember]
        public string CpuName { get; set; }
        /// <summary>
        /// Nullable like Memory, so a missing reading stays null instead of becoming 0.
        /// </summary>
        [DataMember]
        public int? CpuSpeedMhz { get; set; }
        [DataMember]
        public string CpuVendor { get; set; }
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public int? Memory { get; set; }
        [DataMember]
        public int NetgroupId { get; set; }
        [DataMember]
        public int? SysDiskFree { get; set; }
        [DataMember]
        public List<StatisticsEntry> SysDiskFreeMBStats { get; set; }
        [DataMember]
        public string SystemFamily { get; set; }
        [DataMember]
        public string SystemManufacturer { get; set; }
        [DataMember]
        public string SystemProductName { get; set; }
        [DataMember]
        public string SystemVersion { get; set; }
        /// <summary>
        /// Nests the full tenant contract, as ClientOverviewItem does.
        /// </summary>
        [DataMember]
        public TenantContract Tenant { get; set; }
    }
}
