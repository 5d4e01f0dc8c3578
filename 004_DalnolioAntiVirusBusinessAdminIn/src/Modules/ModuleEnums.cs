namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules
{
    /// <summary>
    /// Members number from 0 in declaration order (Default = 0, Squid = 20), so default(ModuleType)
    /// is Default. Inserting or reordering members shifts later values wherever they are stored or
    /// cast.
    /// </summary>
    public enum ModuleType
    {
        Default,
        Status,
        Jobs,
        Settings,
        Reports,
        Clients,
        PolicyManager,
        Firewall,
        Statistic,
        ExchangeSettings,
        MailProtection365,
        ReportManager,
        AndroidManager,
        Migration,
        Error,
        ServerSettings,
        LicenseView,
        Updates,
        Server,
        Postfix,
        Squid,
        None
    }

    /// <summary>
    /// Each subsection enum numbers from 0 on its own, so SettingsModule.AntiSpam is 4 while
    /// PostfixModule.AntiSpam is 1.
    /// </summary>
    public enum PolicyManagerModule
    {
        Application,
        Device,
        Content,
        Internet
    }

    public enum ReportsModule
    {
        Reports,
        Logs
    }

    public enum ReportManagerModule
    {
        Overview
    }

    public enum SettingsModule
    {
        Settings,
        Monitor,
        EMail,
        Web,
        AntiSpam
    }

    public enum StatisticModule
    {
        Clients,
        VirusHitlist,
        SenderHitlist,
        ClientHitlist
    }

    public enum UpdatesModule
    {
        StepwiseProgramUpdates,
        SignatureFilesUpdates,
        ApplicationFilesUpdate,
        LoginData,
        Rollback,
        UpdateServerSettings
    }

    public enum ServerModule
    {
        Overview,
        UserManagement,
        Logs,
        TenantManagement
    }

    public enum ServerSettingsModule
    {
        CleanUp,
        Sync,
        Backup,
        ServerAlert
    }

    public enum PostfixModule
    {
        Common,
        AntiSpam
    }

    public enum SquidModule
    {
        Common
    }
}
