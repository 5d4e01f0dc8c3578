namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// What the behaviour blocker does on a detection. The numbers follow the action bits of its
    /// options.
    /// </summary>
    public enum BehaviourBlockerActionType
    {
        OnlyReport = 0,
        Stop = 1,
        StopAndQuarantine = 2,
    }
}
