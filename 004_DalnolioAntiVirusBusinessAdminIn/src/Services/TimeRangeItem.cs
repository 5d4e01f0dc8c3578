namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// The time ranges the views filter by; each view offers its own subset.
    /// </summary>
    public enum TimeRangeItem
    {
        Manually,
        OnlyStart,
        Last3Days,
        Last7Days,
        Last2Weeks,
        Last3Weeks,
        Last4Weeks,
        Last2Months,
        Last3Months,
        Last6Months,
        None,
        All,
        From,
        NoTime,
        NoTimeLimit,
        Range,
        FreeDateRange,
        Custom,
        Individual,
        Absolute,
        History,
        Today,
        LastDay,
        TimeLast7Days,
        This_Week,
        LastWeek,
        LastTwoWeeks,
        LastFourWeeks,
        LastTwoMonths,
        LastThreeMonths,
        LastSixMonths,
        ThreeDays,
        OneWeek,
        TwoWeeks,
        ThreeWeeks,
        FourWeeks,
        TwoMonths,
        ThreeMonths,
        SixMonths
    }
}
