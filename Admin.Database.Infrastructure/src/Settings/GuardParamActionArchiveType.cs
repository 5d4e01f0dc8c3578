namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// What the monitor does with an infected archive. The numbers follow the archive action bits
    /// of the monitor options.
    /// </summary>
    public enum GuardParamActionArchiveType
    {
        NoDetect_Exception = 0,
        BlockFileAccess = 1,
        Quarantine = 3,
        Delete = 4,
        DetectOnly_Exception = 5,
    }
}
