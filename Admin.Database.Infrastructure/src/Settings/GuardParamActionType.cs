namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// What the monitor does with an infected file. The numbers follow the action bits of the
    /// monitor options.
    /// </summary>
    public enum GuardParamActionType
    {
        Block = 0,
        CureQuarOnFail = 1,
        Quarantine = 2,
        Delete = 3,
        CureBlockFileAccessOnFail = 4,
        CureDeleteOnFail = 5,
    }
}
