namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// The time ranges the views filter by; each view offers its own subset. A preset range's value
    /// is its count of days back from today, which the views read with (int); the ranges without a
    /// fixed count are negative. The time range dialog's two ranges without a count are Manually
    /// (both chosen dates kept) and OnlyStart (the chosen start, up to today); the views read them
    /// under the names aliased to them below.
    /// </summary>
    public enum TimeRangeItem
    {
        Manually = -1,
        OnlyStart = -2,
        Last3Days = 3,
        Last7Days = 7,
        Last2Weeks = 14,
        Last3Weeks = 21,
        Last4Weeks = 28,
        Last2Months = 60,
        Last3Months = 90,
        Last6Months = 180,
        None = -3,
        All = Manually,
        From = OnlyStart,
        NoTime = OnlyStart,
        NoTimeLimit = Manually,
        Range = Manually,
        FreeDateRange = OnlyStart,
        Custom = Manually,
        Individual = -11,
        Absolute = -12,
        History = OnlyStart,
        Today = OnlyStart,
        LastDay = 1,
        TimeLast7Days = 7,
        This_Week = -14,
        LastWeek = 7,
        LastTwoWeeks = 14,
        LastFourWeeks = 28,
        LastTwoMonths = 60,
        LastThreeMonths = 90,
        LastSixMonths = 180,
        ThreeDays = 3,
        OneWeek = 7,
        TwoWeeks = 14,
        ThreeWeeks = 21,
        FourWeeks = 28,
        TwoMonths = 60,
        ThreeMonths = 90,
        SixMonths = 180
    }
}
