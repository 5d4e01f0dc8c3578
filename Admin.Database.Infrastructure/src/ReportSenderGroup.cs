namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The groups that reports are counted in by their sender.
    /// </summary>
    public enum ReportSenderGroup
    {
        InfoAndErrors,
        Virus,
        Quarantine,
        Web,
        Mail,
        Bmm,
        Firewall,
        PolicyManager,
        BankGuard,
    }
}
