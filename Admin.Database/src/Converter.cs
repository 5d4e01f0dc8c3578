using System;
using System.Globalization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// Reads the dates that the server writes into engine and signature versions.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// The newest date any of the versions carries as yyyyMMdd_HHmm (the form of the
        /// signature versions); DateTimeEx.MinValue when none carries one.
        /// </summary>
        public static DateTime GetNewestEngineDate(params string[] versions)
        {
            var newest = DateTimeEx.MinValue;
            foreach (var version in versions)
            {
                var parts = (version ?? string.Empty).Split('_');
                for (var i = 0; i + 1 < parts.Length; i++)
                {
                    if (DateTime.TryParseExact(parts[i] + parts[i + 1], "yyyyMMddHHmm", CultureInfo.InvariantCulture,
                            DateTimeStyles.None, out var date) && date > newest)
                    {
                        newest = date;
                    }
                }
            }

            return newest;
        }
    }
}
