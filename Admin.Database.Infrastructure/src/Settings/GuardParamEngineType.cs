namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// The engines the monitor uses. Optimized | Max gives BothOptimized.
    /// </summary>
    public enum GuardParamEngineType
    {
        Min = 0,
        Optimized = 1,
        Max = 2,
        BothOptimized = 3,
        CloseGap = 4,
        CommonCloud = 5,
        Nothing = 6,
    }
}
