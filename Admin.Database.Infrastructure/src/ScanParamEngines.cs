namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The scan engines a scan job uses. Sent to the server as its number. Callers name some
    /// members by more than one name; those names share one value.
    /// </summary>
    public enum ScanParamEngines
    {
        OnlyA = 0,
        A = OnlyA,
        MiiOnly = OnlyA,
        OnlyB = 1,
        B = OnlyB,
        Both = 2,
        All = Both,
        MiiCyren = Both,
        BothOptimized = 3,
        CloseGap = 4,
    }
}
