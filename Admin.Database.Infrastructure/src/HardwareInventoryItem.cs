/*
 * Serializable row of hardware inventory for one machine, covering BIOS, board, CPU, memory,
 * system and disk data, plus its server, netgroup and tenant. Most numeric readings are nullable
 * so that missing values stay unset. DisplayName is computed from MachineName and Comment each
 * time it is read.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class HardwareInventoryItem
    {
        [DataMember]
        public int? AllDisksFree { get; set; }

        /// <summary>
        /// Each entry pairs a DateTime with an int; SysDiskFreeMBStats further down has the same
        /// shape.
        /// </summary>
        [DataMember]
        public List<ItemPair<System.DateTime, int>> AllDisksFreeMBStats { get; set; }

        [DataMember]
        public string BiosRelease { get; set; }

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

        [DataMember]
        public int? CpuSpeedMhz { get; set; }

        [DataMember]
        public string CpuVendor { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public string DisplayName
        {
            get
            {
                // A non-empty Comment is appended in parentheses, so MachineName "PC1" with
                // Comment "Lab" gives "PC1 (Lab)"; a null or empty Comment yields MachineName
                // alone.
                if (!string.IsNullOrEmpty(Comment))
                    return MachineName + " (" + Comment + ")";
                return MachineName;
            }
        }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public int? Memory { get; set; }

        [DataMember]
        public int NetgroupId { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// Without DataMember it is skipped by the data contract serializer, but because it has no
        /// XmlIgnore, XmlSerializer still writes it.
        /// </summary>
        public string Alias { get; set; }

        [DataMember]
        public int? SysDiskFree { get; set; }

        [DataMember]
        public List<ItemPair<System.DateTime, int>> SysDiskFreeMBStats { get; set; }

        [DataMember]
        public string SystemFamily { get; set; }

        [DataMember]
        public string SystemManufacturer { get; set; }

        [DataMember]
        public string SystemProductName { get; set; }

        [DataMember]
        public string SystemVersion { get; set; }

        [DataMember]
        public TenantItem Tenant { get; set; }
    }
}
