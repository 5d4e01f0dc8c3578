/*
 * Two serializable data contracts for device records. DeviceInfoItem carries one device's bus
 * type, device type, flags, friendly name, drive, volume details and hardware ID. DeviceInfoQuery
 * carries a machine name, server name, device type and bus type used to ask for such items.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class DeviceInfoItem
    {
        [DataMember]
        public Admin.Server.Infrastructure.Models.TabDevice.BusType BusType { get; set; }

        [DataMember]
        public Admin.Server.Infrastructure.Models.TabDevice.Type DeviceType { get; set; }

        [DataMember]
        public UInt32 ValidFlags { get; set; }

        [DataMember]
        public string FriendlyName { get; set; }

        [DataMember]
        public string Drive { get; set; }

        [DataMember]
        public UInt32 VolumeID { get; set; }

        [DataMember]
        public string VolumeName { get; set; }

        [DataMember]
        public string HardwareID { get; set; }
    }

    [DataContract]
    public class DeviceInfoQuery
    {
        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public Admin.Server.Infrastructure.Models.TabDevice.Type DeviceType { get; set; }

        [DataMember]
        public Admin.Server.Infrastructure.Models.TabDevice.BusType BusType { get; set; }
    }
}
