using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// True for DateTime.MinValue and for the database's earliest date, both of which stand
        /// for "no date".
        /// </summary>
        internal static bool IsMinValue(this DateTime value)
        {
            return value <= DateTimeEx.MinValue;
        }
    }
}
