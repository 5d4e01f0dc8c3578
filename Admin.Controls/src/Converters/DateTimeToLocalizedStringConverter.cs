using System;
using System.Globalization;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    /// Writes a date in the format of the chosen UI language.
    /// </summary>
    public static class DateTimeToLocalizedStringConverter
    {
        /// <summary>
        /// An empty format gives the short date and time ("g").
        /// </summary>
        public static string Convert(DateTime value, string format)
        {
            return value.ToString(string.IsNullOrEmpty(format) ? "g" : format, CultureInfo.CurrentUICulture);
        }
    }
}
