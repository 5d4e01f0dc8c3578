/*
 * Wraps a native device query API, calling the 64-bit or 32-bit entry point to match the running
 * process, and turns the text record returned for one device into a DeviceInfoItem.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager
{
    public static class DeviceHelper
    {
        #region Public Methods

        public static uint QueryDevices(TabDevice.BusType bustype, TabDevice.Type devicetype)
        {
            if (Environment.Is64BitProcess)
            {
                return NativeMethods.QueryDevices64(bustype, devicetype);
            }
            return NativeMethods.QueryDevices(bustype, devicetype);
        }

        public static DeviceInfoItem GetDeviceInfo(uint nr)
        {
            // The same 2048 capacity is passed as the buffer size on both paths, so the two values
            // must stay equal if either one changes.
            StringBuilder resultBuffer = new StringBuilder(2048);

            if (Environment.Is64BitProcess)
            {
                NativeMethods.GetDeviceInfo64(nr, resultBuffer, 2048);
            }
            else
            {
                NativeMethods.GetDeviceInfo(nr, resultBuffer, 2048);
            }

            // The record is a set of newline-separated fields in a fixed order: bus type, device
            // type, friendly name, volume name, valid flags, volume ID, hardware ID, drive.
            string[] values = resultBuffer.ToString().Split('\n');

            DeviceInfoItem result = new DeviceInfoItem();
            // With fewer than eight fields the item comes back with none of these properties set,
            // and a numeric field that fails to parse leaves its own property at its default.
            if (values.Length > 7)
            {
                int iVal;
                if (int.TryParse(values[0], out iVal))
                {
                    result.BusType = (TabDevice.BusType)iVal;
                }

                if (int.TryParse(values[1], out iVal))
                {
                    result.DeviceType = (TabDevice.Type)iVal;
                }

                result.FriendlyName = values[2];
                result.VolumeName = values[3];

                uint uVal;
                if (uint.TryParse(values[4], out uVal))
                {
                    result.ValidFlags = uVal;
                }

                if (uint.TryParse(values[5], out uVal))
                {
                    result.VolumeID = uVal;
                }

                result.HardwareID = values[6];
                result.Drive = values[7];
            }

            return result;
        }

        #endregion
    }
}
