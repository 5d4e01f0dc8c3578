namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// What a scan job does with an infected file. Sent to the server as its number. Callers name
    /// some members by more than one name; those names share one value.
    /// </summary>
    public enum ScanParamActionOnVirus
    {
        Protocol = 0,
        Protocoll = Protocol,
        None = Protocol,
        Desinfect = 1,
        Log = Desinfect,
        Repair = Desinfect,
        Patch = Desinfect,
        Delete = 2,
        Quarantine = 3,
        // The Exchange settings page's cleaning of items and archives with no action named for a
        // failed cleaning: no other caller sends it
        Clean = 4,
    }
}
