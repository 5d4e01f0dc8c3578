namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// What a scan job does with an infected archive; ActionOnVirus treats it like a file. Sent to
    /// the server as its number. Callers name some members by more than one name; those names share
    /// one value.
    /// </summary>
    public enum ScanParamActionOnInfectedArchive
    {
        ActionOnVirus = 0,
        Protocol = 1,
        Protocoll = Protocol,
        None = Protocol,
        Desinfect = 2,
        DesinfectQuarantine = 3,
        DesinfectDelete = 4,
        Quarantine = 5,
        Delete = 6,
    }
}
