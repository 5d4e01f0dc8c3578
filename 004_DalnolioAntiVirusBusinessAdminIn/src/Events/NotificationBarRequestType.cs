namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    /// <summary>
    /// Members are positional. Inserting one shifts the integer value of every later member.
    /// </summary>
    public enum NotificationBarRequestType { InfoError, Infection, Request, PendingPatch, ServerLogs, ClientLogs, Exchange, SignatureFilesUpToDate, Postfix, Squid, UnAuthServers, UnAuthClients, UnAuthExchange,
        Pending = PendingPatch, RequestPatchesStates = PendingPatch, PatchingPages = PendingPatch,
        // The Reports module's requests: the first four open its Reports view, PendingReports its
        // second view, the others filter the report list.
        FileDetection = Infection, CrashReport = InfoError, ReportUpdateFailure = InfoError, VirusDefinitionsNotUpToDate = SignatureFilesUpToDate,
        PendingReports = UnAuthExchange + 1, AvPrimary, AvSecondary, Firewall, Application, ApplicationControl,
        Malware, Pup, Suspicion, Impassable, Exploit, MoreSuspition,
        DangerousReports, Reports, WithoutSpamMail, ExtendedReports, FreshCoreReports, FritzBoxReports,
        // The notification bar's requests and those the client tree turns into a module page
        AllEvents = Infection, Errors = InfoError, Logs = ServerLogs, Requests = Request, PendingPatches = PendingPatch,
        Clients = FritzBoxReports + 1, RequestErrors, SearchUpdates, RunSearch, SubnetServers, Rights, Quarantine,
        LookFor, OutdatedComputers, PurchasingLicences, SearchDatabases, AppliedAs, LocalDataServerNotSync, RunLookFor,
        // the dashboard's request to select the management server (MMS) node
        MMSCluster,
        // the Clients module's requests: the message console opens its overview, the others
        // filter the overview grid
        MessageConsole, ObsoleteClients, OldSignatures, ProtectionStateUnprotected, ProtectionStateOld};
}
