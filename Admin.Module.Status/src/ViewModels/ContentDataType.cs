namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.ViewModels
{
    /// <summary>
    /// The protection area that a status card (ContentData) reports on.
    /// </summary>
    public enum ContentDataType
    {
        Client,
        Signatures,
        Guard,
        EMailScan,
        OutbreakShield,
        OutlookPlugin,
        AuditWeb,
        BankGuard,
        WebExtension,
        KeyboardGuard,
        ExploitProtection,
        Firewall,
        AntiRansomware,
        DeepRay,
        BehaviorMonitoringBB,
        BehaviorMonitoringBeast,
        Amsi
    }
}
