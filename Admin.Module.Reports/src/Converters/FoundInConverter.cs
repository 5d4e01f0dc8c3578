/*
 * Builds the one-line "found in" summary for a report item. It joins the localized state, the
 * virus name and the localized word for "in", followed by either the file name or the email body
 * label.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Business.Admin.Controls.Converters;
    using Business.Admin.Controls.Helpers;
    using Database.Infrastructure.Report;
    using Resources;

    public class FoundInConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var report = value as ReportItem;
            if (report != null)
            {
                // The state text comes from the shared state converter, which is given the sender,
                // state and error. With an empty or null FileName the result reads "<state>:
                // <virus> <in> <email body label>".
                return
                    $"{StateToLocalizedStringConverter.Convert(report.Sender, report.State, report.Error)}: {report.VirusName} {ResHelper<Res>.Get("ReportsView.In")} {(String.IsNullOrEmpty(report.FileName) ? ResHelper<Res>.Get("ReportsView.EmailBody") : report.FileName)}";
            }
            // Input that is not a ReportItem gives null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
