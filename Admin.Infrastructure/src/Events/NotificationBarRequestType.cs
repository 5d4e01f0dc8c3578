namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    /// <summary>
    /// Members are positional. Inserting one shifts the integer value of every later member.
    /// </summary>
    public enum NotificationBarRequestType { InfoError, Infection, Request, PendingPatch, ServerLogs, ClientLogs, Exchange, SignatureFilesUpToDate, Postfix, Squid, UnAuthServers, UnAuthClients, UnAuthExchange,
        Pending = PendingPatch, RequestPatchesStates = PendingPatch, PatchingPages = PendingPatch,
        // The Reports module's requests: PendingReports opens its Logs view, the next four its
        // Reports view. Each bar request whose reports the list filters has one name in the view
        // model's list, one in the view's and one case of the filter settings.
        FileDetection = Infection, CrashReport = InfoError, ReportUpdateFailure = Exchange, VirusDefinitionsNotUpToDate = Request,
        PendingReports = ServerLogs,
        AvPrimary = Infection, AvSecondary = InfoError, ApplicationControl = Request,
        Malware = Infection, Pup = InfoError, Suspicion = Exchange, Impassable = Request,
        Reports = Infection, DangerousReports = InfoError, WithoutSpamMail = Exchange, ExtendedReports = Request,
        Firewall = UnAuthExchange + 1, Application, Exploit, MoreSuspition, FreshCoreReports, FritzBoxReports,
        // The logs view's requests
        ShowNewLogs = ServerLogs, LogsDisplayCriticalWarningLogs = ServerLogs, ShowNewReports = ClientLogs, LogsDisplayErrorLogs = ClientLogs,
        // The notification bar's requests and those the client tree turns into a module page
        AllEvents = Infection, Errors = InfoError, Logs = ServerLogs, Requests = Request, PendingPatches = PendingPatch,
        Clients = FritzBoxReports + 1, RequestErrors, SearchUpdates, RunSearch, SubnetServers, Rights, Quarantine,
        LookFor, OutdatedComputers, PurchasingLicences, SearchDatabases, AppliedAs, LocalDataServerNotSync, RunLookFor,
        // the dashboard's request to select the management server (MMS) node
        MMSCluster,
        // the Clients module's requests, which are the bar's two: each filters the overview its
        // own way, and UnAuthClients also opens it
        MessageConsole = UnAuthClients, ProtectionStateUnprotected = UnAuthClients, OldSignatures = UnAuthClients,
        ProtectionStateOld = Clients, ObsoleteClients = Clients};
}
