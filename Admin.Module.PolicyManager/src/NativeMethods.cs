using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager
{
    /// <summary>
    /// A stand-in for the console's native helper library (a 32-bit and a 64-bit build with the same
    /// exports), which is not part of this source: it lists the devices of this machine through WMI
    /// (none where WMI is absent), and reads the signer of a file's Authenticode signature through
    /// the framework.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Lists the devices of the given bus and device type and returns how many there are; they
        /// are then read by index with GetDeviceInfo.
        /// </summary>
        internal static uint QueryDevices(TabDevice.BusType busType, TabDevice.Type deviceType)
        {
            Devices.Clear();
            try
            {
                ReadDevices(busType, deviceType);
            }
            catch (Exception)
            {
                // No WMI where the console runs, or it refuses the query: no devices.
            }
            return (uint)Devices.Count;
        }

        /// <summary>
        /// The devices of the last QueryDevices, each its fields in the order DeviceHelper reads
        /// them: bus type, device type, friendly name, volume name, flags, volume ID, hardware ID,
        /// drive.
        /// </summary>
        private static readonly List<string> Devices = new List<string>();

        /// <summary>
        /// Drives (floppy, CD/DVD, disk) and portable devices, the types the device rule dialog
        /// offers; a drive gives one entry per volume. Bus Unknown takes every bus.
        /// </summary>
        private static void ReadDevices(TabDevice.BusType busType, TabDevice.Type deviceType)
        {
            string query;
            switch (deviceType)
            {
                case TabDevice.Type.Floppy: query = "SELECT * FROM Win32_FloppyDrive"; break;
                case TabDevice.Type.CDDVD: query = "SELECT * FROM Win32_CDROMDrive"; break;
                case TabDevice.Type.Disk: query = "SELECT * FROM Win32_DiskDrive"; break;
                case TabDevice.Type.WPD: query = "SELECT * FROM Win32_PnPEntity WHERE PNPClass = 'WPD'"; break;
                default: return;
            }
            foreach (var device in Query(query))
            {
                string hardwareId = device["PNPDeviceID"] as string ?? string.Empty;
                TabDevice.BusType bus = hardwareId.StartsWith("USB", StringComparison.OrdinalIgnoreCase) ? TabDevice.BusType.USB
                    : hardwareId.StartsWith("1394", StringComparison.OrdinalIgnoreCase) || hardwareId.StartsWith("SBP2", StringComparison.OrdinalIgnoreCase) ? TabDevice.BusType.Firewire
                    : TabDevice.BusType.Unknown;
                if (busType != TabDevice.BusType.Unknown && bus != busType) continue;

                var volumes = new List<ManagementBaseObject>();
                if (deviceType == TabDevice.Type.CDDVD)
                    volumes.AddRange(Query("SELECT * FROM Win32_LogicalDisk WHERE DeviceID = '" + device["Drive"] + "'"));
                else if (deviceType == TabDevice.Type.Disk)
                    foreach (var partition in Query("ASSOCIATORS OF {Win32_DiskDrive.DeviceID='" + ((string)device["DeviceID"]).Replace(@"\", @"\\") + "'} WHERE AssocClass = Win32_DiskDriveToDiskPartition"))
                        volumes.AddRange(Query("ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + partition["DeviceID"] + "'} WHERE AssocClass = Win32_LogicalDiskToPartition"));
                if (volumes.Count == 0) volumes.Add(null);

                foreach (var volume in volumes)
                {
                    uint volumeId = 0;
                    bool hasVolume = volume != null && uint.TryParse(volume["VolumeSerialNumber"] as string, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out volumeId);
                    int flags = (hardwareId.Length > 0 ? (int)TabClientdevicewhitelist.Type.HardwareID : 0) |
                                (hasVolume ? (int)TabClientdevicewhitelist.Type.VolumeID : 0);
                    Devices.Add(string.Join("\n", (int)bus, (int)deviceType, device["Caption"], volume?["VolumeName"], flags, volumeId, hardwareId, volume?["DeviceID"]));
                }
            }
        }

        private static IEnumerable<ManagementBaseObject> Query(string query)
        {
            using (var searcher = new ManagementObjectSearcher(query))
            {
                foreach (ManagementBaseObject item in searcher.Get()) yield return item;
            }
        }

        internal static uint QueryDevices64(TabDevice.BusType busType, TabDevice.Type deviceType) => QueryDevices(busType, deviceType);

        /// <summary>
        /// Writes the fields of device nr, one per line, into buffer, at most size characters.
        /// </summary>
        internal static int GetDeviceInfo(uint nr, StringBuilder buffer, int size)
        {
            if (nr < Devices.Count)
            {
                string device = Devices[(int)nr];
                buffer.Append(device.Length > size ? device.Substring(0, size) : device);
            }
            return buffer.Length;
        }

        internal static int GetDeviceInfo64(uint nr, StringBuilder buffer, int size) => GetDeviceInfo(nr, buffer, size);

        /// <summary>
        /// Writes the signer of the file's signature into buffer, at most size characters; an
        /// unsigned file leaves it empty.
        /// </summary>
        internal static int GetSigner(string path, StringBuilder buffer, int size)
        {
            try
            {
                var signer = new X509Certificate2(X509Certificate.CreateFromSignedFile(path)).GetNameInfo(X509NameType.SimpleName, false);
                buffer.Append(signer.Length > size ? signer.Substring(0, size) : signer);
            }
            catch (CryptographicException)
            {
                // Unsigned or unreadable: no signer.
            }
            return buffer.Length;
        }

        internal static int GetSigner64(string path, StringBuilder buffer, int size) => GetSigner(path, buffer, size);
    }
}
