/*
 * WPF value converter that turns a numeric access code into localized text: 0 becomes the read
 * label, 2 becomes the write label, and anything else becomes the reports "unknown" label;
 * converting back is not supported.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Business.Admin.Controls.Helpers;
    using Resources;
    public class AccessToLocalizedStringConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The `as int?` cast yields null for anything that is not a boxed int. A string "0", a
            // long or null therefore falls through to the unknown label, as does any int other
            // than 0 or 2, such as 1.
            var access = value as int?;
            if (access.HasValue)
                switch (access.Value)
                {
                    case 0: return ResHelper<Res>.Get("BlockedDeviceDialog.cmbxItemRead");
                    case 2: return ResHelper<Res>.Get("BlockedDeviceDialog.Write");
                }
            return ResHelper<Res>.Get("ReportsView.Unknown");
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
