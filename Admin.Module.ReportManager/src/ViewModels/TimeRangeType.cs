namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
    /// <summary>
    /// How a report module's date range is given: the last 14 days up to now, relative to the run
    /// ("$$$Day_10$$$") or as fixed dates.
    /// </summary>
    public enum TimeRangeType
    {
        UpToNow,
        Relative,
        Absolute
    }
}
