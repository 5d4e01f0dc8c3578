namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// What Beast does on a detection. The numbers follow the action bits of its options.
    /// </summary>
    public enum BeastActionType
    {
        OnlyReport = 0,
        Stop = 1,
        StopAndQuarantine = 2,
    }
}
