namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// What an internet update fetches.
    /// </summary>
    public enum UpdateKind
    {
        Signatures = 0,
        Program = 1,
    }
}
