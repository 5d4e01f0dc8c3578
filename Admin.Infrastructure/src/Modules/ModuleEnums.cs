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
        None,
        Patching,

        // The names the module tabs and the notification bar use, each for the module that shows
        // it
        Dashboard = Status,
        ClientsOverview = Clients,
        Computers = Clients,
        ClientSettings = Settings,
        Tasks = Jobs,
        Android = AndroidManager,
        CustomerSpecificSettings = MailProtection365,
        PostfixGateway = Postfix,
        SquidGateway = Squid,
        ServerOverview = Server,
        Servers = Server,
        ServerUpdate = Updates,
        NetUpdateMgr = Updates,
        LandingPageServerLicenseManagement = LicenseView,
        Events = Reports,
        Requests = Reports,
        LongTerm = Patching + 1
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
        Internet,

        // Other names for the members above
        AppControl = Application,
        DeviceControl = Device,
        WebContentControl = Content,
        InternetUsageTime = Internet
    }

    public enum ReportsModule
    {
        Reports,
        Logs,

        // Other names for the members above
        Evnetlog = Reports,
        Servicelog = Logs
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
        AntiSpam,

        // Other names for the members above
        Common = Settings,
        Pcs = Monitor,
        Email = EMail,
        Antispam = AntiSpam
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
        UpdateServerSettings,

        // Other names for the members above
        Program = StepwiseProgramUpdates,
        Signature = SignatureFilesUpdates,
        Application = ApplicationFilesUpdate,
        DebitorData = LoginData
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
        ServerAlert,

        // Other names for the members above
        Alert = ServerAlert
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

    /// <summary>
    /// The pages of the patching module. Pages and Statistics are the names its frame lists them
    /// under.
    /// </summary>
    public enum PatchingModule
    {
        Overview,
        Patching,
        Settings,

        // Other names for the members above
        Pages = Overview,
        Statistics = Patching
    }
}
