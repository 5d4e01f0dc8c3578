namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// What a scan job does with a file it failed to clean. Sent to the server as its number.
    /// Callers name some members by more than one name; those names share one value.
    /// </summary>
    public enum ScanParamActionOnVirusRemovalFailed
    {
        Protocol = 0,
        Protocoll = Protocol,
        None = Protocol,
        Ignore = Protocol,
        Quarantine = 1,
        Delete = 2,
    }
}
