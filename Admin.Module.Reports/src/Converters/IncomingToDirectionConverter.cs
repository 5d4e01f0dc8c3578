/*
 * Shows a contact's block direction: true maps to the incoming text, and anything else maps to the
 * outgoing text.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Business.Admin.Controls.Helpers;
    using Resources;

    public class IncomingToDirectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Comparing the nullable with true treats false, null and non-bool input alike, so
            // missing data is shown as outgoing.
            if ((value as bool?) == true)
                return ResHelper<Res>.Get("BlockedContactDialog.Incoming");
            else
                return ResHelper<Res>.Get("BlockedContactDialog.Outgoing");
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
