using System;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
    /// <summary>
    /// Turns the time range presets of the filters into their start times.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// The start of the preset, counted back from the beginning of today: "last 7 days" starts
        /// seven days before today. Ranges without a fixed start (no limit, free or manual ranges)
        /// give null.
        /// </summary>
        public static DateTime? GetTime(TimeRangeItem range)
        {
            var today = DateTime.Today;

            if (range == TimeRangeItem.Today)
                return today;
            if (range == TimeRangeItem.LastDay)
                return today.AddDays(-1);
            if (range == TimeRangeItem.Last3Days || range == TimeRangeItem.ThreeDays)
                return today.AddDays(-3);
            if (range == TimeRangeItem.This_Week)
                return today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            if (range == TimeRangeItem.Last7Days || range == TimeRangeItem.TimeLast7Days || range == TimeRangeItem.OneWeek || range == TimeRangeItem.LastWeek)
                return today.AddDays(-7);
            if (range == TimeRangeItem.Last2Weeks || range == TimeRangeItem.LastTwoWeeks || range == TimeRangeItem.TwoWeeks)
                return today.AddDays(-14);
            if (range == TimeRangeItem.Last3Weeks || range == TimeRangeItem.ThreeWeeks)
                return today.AddDays(-21);
            if (range == TimeRangeItem.Last4Weeks || range == TimeRangeItem.LastFourWeeks || range == TimeRangeItem.FourWeeks)
                return today.AddDays(-28);
            if (range == TimeRangeItem.Last2Months || range == TimeRangeItem.LastTwoMonths || range == TimeRangeItem.TwoMonths)
                return today.AddMonths(-2);
            if (range == TimeRangeItem.Last3Months || range == TimeRangeItem.LastThreeMonths || range == TimeRangeItem.ThreeMonths)
                return today.AddMonths(-3);
            if (range == TimeRangeItem.Last6Months || range == TimeRangeItem.LastSixMonths || range == TimeRangeItem.SixMonths)
                return today.AddMonths(-6);

            return null;
        }
    }
}
