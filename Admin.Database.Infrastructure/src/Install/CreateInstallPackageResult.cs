namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install
{
    /// <summary>
    /// The answer of the server to a request to build an install package; the numbers are those of
    /// the server's answer. Callers name some members by more than one name; those names share one
    /// value.
    /// </summary>
    public enum CreateInstallPackageResult
    {
        Started = 0,
        AlreadyRunning = 1,
        Aborted = AlreadyRunning,
        SignatureUpdateNeccessary = 2,
    }
}
