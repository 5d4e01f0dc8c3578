/*
 * Serializable request for one page of hardware inventory, with one Show flag per inventory
 * column. Each flag matches a field of HardwareInventoryItem by name; for example, ShowCpuName
 * matches CpuName and ShowMemory matches Memory.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GetHardwareInventoryParam
    {
        /// <summary>
        /// Nullable, so a request can leave the page size unset; PageIndex below is a plain int
        /// with no range check here.
        /// </summary>
        [DataMember]
        public int? PageSize { get; set; }

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public bool ShowBiosVersion { get; set; }

        [DataMember]
        public bool ShowBiosRelease { get; set; }

        [DataMember]
        public bool ShowBiosReleaseDate { get; set; }

        [DataMember]
        public bool ShowBiosVendor { get; set; }

        [DataMember]
        public bool ShowBoardManufacturer { get; set; }

        [DataMember]
        public bool ShowBoardProduct { get; set; }

        [DataMember]
        public bool ShowBoardVersion { get; set; }

        [DataMember]
        public bool ShowCpuIdentifier { get; set; }

        [DataMember]
        public bool ShowCpuName { get; set; }

        [DataMember]
        public bool ShowCpuSpeedMhz { get; set; }

        [DataMember]
        public bool ShowCpuVendor { get; set; }

        [DataMember]
        public bool ShowMemory { get; set; }

        [DataMember]
        public bool ShowSystemFamily { get; set; }

        [DataMember]
        public bool ShowSystemManufacturer { get; set; }

        [DataMember]
        public bool ShowSystemProductName { get; set; }

        [DataMember]
        public bool ShowSystemVersion { get; set; }

        [DataMember]
        public bool ShowSysDiskFree { get; set; }

        [DataMember]
        public bool ShowAllDisksFree { get; set; }

        /// <summary>
        /// These two flags match the SysDiskFreeMBStats and AllDisksFreeMBStats lists, not the
        /// single current free-space values SysDiskFree and AllDisksFree.
        /// </summary>
        [DataMember]
        public bool ShowSysDiskFreeMBStatistic { get; set; }

        [DataMember]
        public bool ShowAllDisksFreeMBStatistic { get; set; }
    }
}
