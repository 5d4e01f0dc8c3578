/*
 * Flat record of one device's details: its bus and device type enums, an integer access type, an
 * admin flag, and string identifiers for name, hardware, volume, volume label and user SID. It has
 * no logic of its own.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    public sealed class DeviceExtendedData
    {
        public TabDevice.BusType BusType { get; set; }

        public TabDevice.Type DeviceType { get; set; }

        public int AccessType { get; set; }

        public bool IsAdmin { get; set; }

        public string FriendlyName { get; set; }

        public string HardwareID { get; set; }

        public string VolumeID { get; set; }

        public string VolumeLabel { get; set; }

        public string UserSid { get; set; }

        public string DeviceName { get; set; }
    }
}
