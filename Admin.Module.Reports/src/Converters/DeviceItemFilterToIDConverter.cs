/*
 * Produces the identifier text shown for a blocked device. The single-value form puts "0x" in
 * front of a string. The multi-value form reads the unblock type and the device's extended data.
 * It returns the hardware ID for file or none unblocking and a hex volume ID for disk unblocking.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using Database.Infrastructure;
    using Database.Infrastructure.Report;
    public class DeviceItemFilterToIDConverter : IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A string does not apply the x02 format, so the text passes through unchanged: "1A"
            // becomes "0x1A", and null becomes just "0x".
            return "0x" + string.Format("{0:x02}", (value as string));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning null while any binding source is still null or unset keeps
            // DependencyProperty.UnsetValue from reaching the casts below during binding setup.
            if (values.Any(v => v == null || v == DependencyProperty.UnsetValue))
                return null;

            // Order matters: slot 0 must hold the UnblockType and slot 1 the DeviceExtendedData,
            // so the bindings must be supplied in that order.
            var accessType = values[0] as UnblockType?;
            var devExtData = values[1] as DeviceExtendedData;

            if (accessType != null && devExtData != null)
            {
                if (accessType == UnblockType.File || accessType == UnblockType.None)
                    return devExtData.HardwareID;

                if (accessType == UnblockType.Disk)
                    return "0x" + string.Format("{0:x02}", devExtData.VolumeID);
            }

            // Wrong input types or any other unblock type give an empty string, which differs from
            // the null returned for unset inputs.
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
