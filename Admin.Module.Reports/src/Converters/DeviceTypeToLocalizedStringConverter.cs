/*
 * Turns a device type from a report row into localized label text, using ResHelper over the
 * module's Res resources; it works only one way, since the binding engine never gets a value back
 * from ConvertBack.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Business.Admin.Controls.Helpers;
    using Resources;
    using DeviceType = Server.Infrastructure.Models.TabDevice.Type;


    public class DeviceTypeToLocalizedStringConverter : IValueConverter
    {
        /// <summary>
        /// USBGuard has an image in DeviceTypeToImageConverter but no text here, so it shows the
        /// unknown text.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value is DeviceType)
                switch ((DeviceType)value)
                {
                    case DeviceType.Floppy: return ResHelper<Res>.Get("ReportsView.Floppy");
                    case DeviceType.CDDVD: return ResHelper<Res>.Get("ReportsView.CDDVD");
                    // Disk maps to the external mass storage text, matching the USB stick glyph
                    // the image converter gives it.
                    case DeviceType.Disk: return ResHelper<Res>.Get("ReportsView.ExternMassStorage");
                    case DeviceType.Camera: return ResHelper<Res>.Get("ReportsView.Cam");
                    // WPD gets a label here even though DeviceTypeToImageConverter returns no
                    // image for it.
                    case DeviceType.WPD: return ResHelper<Res>.Get("ReportsView.WPD");
                }
            // Non-DeviceType values and unlisted types share this fallback.
            return ResHelper<Res>.Get("ReportsView.Unknown");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way or OneWayToSource binding using this converter would throw here, so
            // bindings must stay one-way.
            throw new NotImplementedException();
        }
    }
}
