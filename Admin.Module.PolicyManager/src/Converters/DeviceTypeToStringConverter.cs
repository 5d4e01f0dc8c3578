/*
 * Gives the localized display name of a device class, both as a static helper and as a WPF value
 * converter for bindings. The binding path checks the value's type and then calls the static
 * overload. Known classes take their names from this module's resources. Any other type, and any
 * unmatched class, falls back to the shared unknown text. Conversion only goes one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using DeviceType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters
{
    /// <summary>
    /// Display name of a device class.
    /// </summary>
    public class DeviceTypeToStringConverter : IValueConverter
    {
        public static string Convert(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Floppy: return ResHelper<Res>.Get("DeviceControlView.Floppy");
                case DeviceType.CDDVD: return ResHelper<Res>.Get("DeviceControlView.CDDVD");
                case DeviceType.Disk: return ResHelper<Res>.Get("DeviceControlView.Disk");
                case DeviceType.Camera: return ResHelper<Res>.Get("DeviceControlView.Camera");
                case DeviceType.Virtual: return ResHelper<Res>.Get("DeviceControlView.Virtual");
                case DeviceType.WPD: return ResHelper<Res>.Get("DeviceControlView.WPD");
                case DeviceType.Wireless: return ResHelper<Res>.Get("DeviceControlView.Wireless");
                case DeviceType.CDC: return ResHelper<Res>.Get("DeviceControlView.CDC");
            }
            // Reached for any device type without a case above; the fallback comes from the shared
            // Controls resources, not this module's Res.
            return ResHelper<Controls.Resources.Res>.Get("Common.Unknown");
        }

        /// <summary>
        /// A value that is not a device type gives the unknown text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test is false for null and for values of any other type, so those give the
            // unknown text too.
            return value is DeviceType ? Convert((DeviceType)value) : ResHelper<Controls.Resources.Res>.Get("Common.Unknown");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
