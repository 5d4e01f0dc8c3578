/*
 * Converts dates to and from a 14-digit "yyyyMMddHHmmss" string, which FromDate writes and
 * ToDateTime reads back; FromSqlDateString reparses free-form date text into that form.
 */
using System;
using System.Globalization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Utilities
{
    /// <summary>
    /// Helper class for database date handling
    /// </summary>
    public static class DateFormatter
    {
        public static string FromDate(DateTime dt)
        {
            return dt.ToString("yyyyMMddHHmmss");
        }

        public static string FromSqlDateString(string s)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;

            // Parsing uses the current culture; text it cannot read yields an empty string rather
            // than an exception.
            if (DateTime.TryParse(s, out var dt))
            {
                return FromDate(dt);
            }
            return string.Empty;
        }

        public static bool ToDateTime(string s, ref DateTime dt)
        {
            // This early return leaves dt untouched, whereas a failed TryParseExact below
            // overwrites it with default(DateTime).
            if (string.IsNullOrEmpty(s) || s.Length!=14)
                return false;
            return DateTime.TryParseExact(s, "yyyyMMddHHmmss", CultureInfo.InvariantCulture,
                                          DateTimeStyles.None, out dt);
        }
    }
}
