/*
 * Turns a device bus type into localized text from the shared controls resources for display in
 * report bindings; converting back throws.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Business.Admin.Controls.Helpers;
    using Controls.Resources;
    using BusType = Server.Infrastructure.Models.TabDevice.BusType;


    public class BusTypeToStringConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Values that are not a BusType, and BusType values outside the three cases, return
            // null rather than an unknown label. The bound element then shows nothing instead of
            // text.
            if (value is BusType)
                switch ((BusType)value)
                {
                    case BusType.USB: return ResHelper<Res>.Get("Common.USB_Bus");
                    case BusType.Firewire: return ResHelper<Res>.Get("Common.Firewire_Bus");
                    case BusType.Unknown: return ResHelper<Res>.Get("Common.Unknown");
                }
            return null;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
