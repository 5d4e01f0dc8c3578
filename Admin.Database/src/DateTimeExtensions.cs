using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// True for DateTime.MinValue and for the database's earliest date, both of which stand
        /// for "no date".
        /// </summary>
        public static bool IsMinValue(this DateTime value)
        {
            return value <= DateTimeEx.MinValue;
        }

        /// <summary>
        /// No date at all is not the minimum date.
        /// </summary>
        public static bool IsMinValue(this DateTime? value)
        {
            return value.HasValue && value.Value.IsMinValue();
        }
    }
}
