/*
 * Picks the glyph to show for a device type by looking up a keyed resource in the running
 * application's resources each time a value is converted.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using DeviceType = Server.Infrastructure.Models.TabDevice.Type;


    /// <summary>
    /// This converter converts a device type to the image resource displayed in the Gui
    /// </summary>
    public class DeviceTypeToImageConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value is DeviceType)
            {
                switch ((DeviceType)value)
                {
                    // FindResource throws when a key is not found in the application's resource
                    // dictionaries. Each glyph key must therefore be defined, and
                    // Application.Current must exist, whenever this runs.
                    case DeviceType.Camera: return Application.Current.FindResource("Vellenia-Glyph-Photocamera");
                    case DeviceType.CDDVD: return Application.Current.FindResource("Vellenia-Glyph-CD_DVD_ROM");
                    case DeviceType.Floppy: return Application.Current.FindResource("Vellenia-Glyph-Save");
                    case DeviceType.CDC: return Application.Current.FindResource("Vellenia-Glyph-Usbguard");
                    case DeviceType.Disk: return Application.Current.FindResource("Vellenia-Glyph-Usbstick");
                }
            }
            // Device types without a case, and values that are not a DeviceType, return null,
            // which leaves the image empty.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
