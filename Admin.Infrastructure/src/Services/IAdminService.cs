/*
 * Declares the WCF service contract through which the console reads and changes everything the
 * admin service manages, with each method being one operation. No operation sets IsInitiating or
 * IsTerminating, so the contract imposes no order of calls; Logout is an ordinary operation like
 * the rest. Requests and replies are built from a small set of shared types, chiefly IDParam,
 * IDsParam, GetSettingsParam and generic wrappers such as ItemPair, ApplySettingsByIDParam,
 * NetgroupIDSettingsContainer, ServerSettingsContainer and PagedDataResult. Changing one of those
 * types therefore changes the messages of every operation that uses it. The regions only group the
 * source text and have no effect on the wire.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services {
    using System.ServiceModel;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ReportManager;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
    using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;

    /// <summary>
    /// Because of CallbackContract, the service can call IAdminServiceCallback on the connected
    /// console. The endpoint therefore needs a duplex, session-capable binding such as
    /// NetTcpBinding or WSDualHttpBinding, and clients must connect through a DuplexChannelFactory
    /// or a duplex proxy that supplies an InstanceContext. Namespace prefixes every default action
    /// and message element name, so changing it breaks every client built against the current
    /// value. ConfigurationName is the name that endpoint "contract" attributes in configuration
    /// files must use. It stays valid if the interface is renamed or moved, and changing it means
    /// changing every configuration that refers to it.
    /// </summary>
    [ServiceContract(Namespace = "http://services.dalnolio.example/business/admin", CallbackContract = typeof(IAdminServiceCallback), ConfigurationName = "Dalnolio.AntiVirus.Business.Admin.IAdminService")]
    public interface IAdminService {

        /// <summary>
        /// None of the void operations sets IsOneWay, so each one is request-reply: the console
        /// waits until the service finishes and gets any error back. No operation declares a
        /// FaultContract, so errors reach the console only as untyped faults. An exception that is
        /// not a FaultException also faults the session channel, and the console must then open a
        /// new channel before calling again.
        /// </summary>
        [OperationContract]
        void DeleteAdServerDomainItem(IDsParam param);

        /// <summary>
        /// Each operation's default action is built from the contract namespace, the contract name
        /// and the method name. Each parameter name becomes an element name in the request body.
        /// Renaming a method or a parameter therefore changes the wire format, and a client built
        /// before the change sends messages the service no longer matches or no longer reads.
        /// Operation names must stay unique within the contract. Two overloads with the same name
        /// make WCF reject the contract when the host or channel is built, unless one of them sets
        /// OperationContract Name.
        /// </summary>
        [OperationContract]
        GetAdGroupsResult GetAdGroups(GetAdGroupsParam param);

        /// <summary>
        /// The dictionary travels as a list of key/value entries and is rebuilt on the receiving
        /// side, so every entry needs a distinct int key. An empty dictionary and null are
        /// different replies, and callers must handle both.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<int, GetAdGroupsResult> GetAdGroupsFromAllServerDomains(GetAllAdGroupsParam getAllAdGroupsParam);

        /// <summary>
        /// AssignAdGroupParam is the whole request body and AssignAdGroupState the whole reply. A
        /// member added to either type on one side only is ignored when the other side reads the
        /// message, unless that type keeps extension data, so both sides need the new member before
        /// it has any effect.
        /// </summary>
        [OperationContract]
        AssignAdGroupState AssignAdGroup(AssignAdGroupParam param);

        /// <summary>
        /// A null list and an empty list serialize differently and reach the console as such.
        /// Callers of this and the other list-returning operations must check for null, not only
        /// for zero items.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<AdServerDomainItem> GetAdServerDomains(string server);

        /// <summary>
        /// AdLoginItem is the reply here, the argument of AddAdDomain and AdCheckServerDomain, and
        /// the second item in UpdateAdDomain's pair, so a change to AdLoginItem alters the messages
        /// of all four operations at once.
        /// </summary>
        [OperationContract]
        AdLoginItem GetAdServerDomain(IDParam id);

        /// <summary>
        /// The reply is void, so the call finishes without returning any identifier for the added
        /// entry; the console has to read the domains again to see it.
        /// </summary>
        [OperationContract]
        void AddAdDomain(AdLoginItem login);

        /// <summary>
        /// The pair puts the IDParam first and the AdLoginItem second. Swapping the type arguments
        /// would produce a different ItemPair data contract and break clients that send the current
        /// order.
        /// </summary>
        [OperationContract]
        void UpdateAdDomain(ItemPair<IDParam, AdLoginItem> login);

        [OperationContract]
        void SyncAd(SyncAdParam param);

        /// <summary>
        /// Enum results travel by member name. If the service returns a member that a client's copy
        /// of the enum lacks, that client fails while reading the reply. Adding a member here
        /// therefore breaks clients built before the addition as soon as the new member is
        /// returned. The same holds for enum parameters such as RebootModeType in the other
        /// direction.
        /// </summary>
        [OperationContract]
        AdCheckServerDomainResultEnum AdCheckServerDomain(AdLoginItem credentials);

        /// <summary>
        /// EnableJobParam is also the argument of EnableScanJobs and EnableRestoreJobs, so its data
        /// contract shapes three requests, and a member added to it is sent to all three
        /// operations.
        /// </summary>
        [OperationContract]
        void EnableBackupJobs(EnableJobParam ids);

        [OperationContract]
        void ImportBackupArchives(ImportBackupArchivesParam pathsAndPassword);

        [OperationContract]
        void AddBackupJobDefinitionItem(AddBackupJobParam job);

        /// <summary>
        /// BackupJobDefinitionItem is both the request of this update and the query argument of
        /// GetBackups, so its full set of members is serialized for a read as well as for a write.
        /// </summary>
        [OperationContract]
        void UpdateBackupJobByID(BackupJobDefinitionItem job);

        [OperationContract]
        System.Collections.Generic.List<BackupItem> GetBackups(BackupJobDefinitionItem jobDef);

        /// <summary>
        /// A List keeps the order of its items on the wire, but it has no structure of its own; any
        /// parent and child relation in the tree can come only from members of
        /// BackupArchiveEntryItem.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<BackupArchiveEntryItem> GetBackupArchiveFileTree(BackupArchiveFileTreeParam param);

        /// <summary>
        /// Each of the four whitelist kinds has its own delete operation, and all four take the
        /// same IDsParam type. The contract therefore cannot tell ids of one kind from another; the
        /// action chosen decides which list they are applied to.
        /// </summary>
        [OperationContract]
        void DeleteAntiRansomwareWhitelistItems(IDsParam p);

        /// <summary>
        /// The tenant id in each pair is a long?, so null is a valid entry on the wire and must be
        /// handled apart from every numeric id. The other whitelist reads that take the same list
        /// shape carry the same rule.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<AntiRansomwareWhitelistItem> GetAntiRansomwareWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds);

        [OperationContract]
        void DeleteExploitProtectionWhitelistItems(IDsParam p);

        [OperationContract]
        System.Collections.Generic.List<ExploitProtectionWhitelistItem> GetExploitProtectionWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds);

        [OperationContract]
        void DeleteBehaviorBlockerWhitelistItems(IDsParam p);

        [OperationContract]
        System.Collections.Generic.List<BehaviorBlockerWhitelistItem> GetBehaviorBlockerWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds);

        [OperationContract]
        void DeleteBeastWhitelistItems(IDsParam p);

        [OperationContract]
        System.Collections.Generic.List<BeastWhitelistItem> GetBeastWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds);

        // Client
        [OperationContract]
        bool ContainsCloseGapAvClients(IDsParam netgroupIDs);

        /// <summary>
        /// The argument is an IDParam even though its body element is named machineName; the
        /// element name stays machineName in the request whatever the IDParam holds.
        /// </summary>
        [OperationContract]
        ClientDetailsData GetClientDetails(IDParam machineName);

        [OperationContract]
        ClientStateStatistics GetClientStateStatistics(IDsParam netgroupIDs);

        [OperationContract]
        void ResetToDefault(IDsParam netgroupIDs);

        [OperationContract]
        void AddGuardExclude(AddGuardExcludeParam machineNameAndExclude);

        [OperationContract]
        System.Collections.Generic.List<PaginatorClientSettingsDataItem> GetPaginatorClientSettingsDataItems(IDsParam netgroupIDs);

        /// <summary>
        /// IDsParam is the same type that carries netgroup ids in the neighbouring operations, but
        /// here its element is named machineNames, so what the ids mean is decided per operation,
        /// not by the type.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<ClientStatisticsItem> GetClientStatistics(IDsParam machineNames);

        [OperationContract]
        System.Collections.Generic.List<ClientStatusItem> GetClientStatusItems(IDsParam netgroupIDs);

        /// <summary>
        /// The container is closed over UninstallClientParam, which gives it a data contract
        /// separate from every other NetgroupIDSettingsContainer in this interface; each closed
        /// type is serialized and versioned on its own.
        /// </summary>
        [OperationContract]
        void UninstallClients(NetgroupIDSettingsContainer<UninstallClientParam> param);

        [OperationContract]
        void DeleteNodes(IDsParam netgroupIds);

        /// <summary>
        /// The ids come back as plain ints rather than wrapped in IDParam, so they cannot be passed
        /// to operations that expect an IDParam or IDsParam until one is built from them.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<int> GetIdsOfUsedRssAndTheContainingGroups(string serverName);

        [OperationContract]
        void SetAutoUpdate(SetAutoUpdateParam param);

        /// <summary>
        /// ItemPair and the other generic parameter types are sent under data contract names built
        /// from their type arguments. Changing an argument type, here IDsParam or bool, changes the
        /// message schema even though the outer type stays the same.
        /// </summary>
        [OperationContract]
        void SetUpdate(ItemPair<IDsParam, bool> machineNamesAndProgram);

        [OperationContract]
        void EnableGuard(IDsParam netgroupIDs);

        [OperationContract]
        void SetRebootMode(ItemPair<IDsParam, RebootModeType> netgroupIDsAndMode);

        /// <summary>
        /// Only an IDsParam is sent, with no on or off flag in the request, unlike SetUpdate, which
        /// pairs its ids with a bool.
        /// </summary>
        [OperationContract]
        void EnableOutbreakShield(IDsParam param);

        [OperationContract]
        void EnableOutlookPlugin(IDsParam param);

        [OperationContract]
        GetClientOverviewResult GetClientView(NetgroupIDSettingsContainer<GetClientsOverViewParam> param);

        /// <summary>
        /// A single bool comes back for the whole IDsParam, so when several ids are sent the reply
        /// carries no per-id detail. ContainsCloseGapAvClients, CanBeMovedToOtherTenant,
        /// IsExchangeScanJobEnabled and HasDisabledPatchManagement answer in the same way.
        /// </summary>
        [OperationContract]
        bool GetIsUninstallPending(IDsParam machineName);

        /// <summary>
        /// GetSettingsParam is the request type for many settings reads here, among them e-mail,
        /// monitor, client, anti-spam, web, policy, Exchange, Postfix, Squid, firewall and patch
        /// settings. A change to it changes every one of those requests at once.
        /// </summary>
        [OperationContract]
        GetEMailSettingsResult GetEMailSettings(GetSettingsParam param);

        [OperationContract]
        GetMonitorSettingsResult GetMonitorSettings(GetSettingsParam param);

        [OperationContract]
        GetClientSettingsResult GetClientSettings(GetSettingsParam param);

        /// <summary>
        /// Declared as IEnumerable&lt;string&gt;, the argument reaches the service as a collection
        /// the serializer built, so the service can enumerate it more than once. A lazy sequence
        /// passed by the console is enumerated once, while the request is serialized on the console
        /// side.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<RemoteScanServer> GetRemoteScanServers(System.Collections.Generic.IEnumerable<string> serverNames);

        /// <summary>
        /// The read reply is GetEMailSettingsResult, while this write sends
        /// EMailSettingsWithAuditing inside ApplySettingsByIDParam, so the contract uses different
        /// types for the read and write directions of the same settings.
        /// </summary>
        [OperationContract]
        void ApplyEMailSettings(ApplySettingsByIDParam<EMailSettingsWithAuditing> param);

        [OperationContract]
        void ApplyMonitorSettings(ApplySettingsByIDParam<MonitorSettingsWithAuditing> param);

        [OperationContract]
        void PutAuditingIntoServerLog(AuditingData auditingData);

        [OperationContract]
        void ApplyClientSettings(ApplySettingsByIDParam<ClientSettingsWithAuditing> param);

        /// <summary>
        /// This read takes an IDParam rather than the GetSettingsParam used by many other settings
        /// reads, and its write, SetClientFeatureSettings, takes its own ClientFeatureSettingsParam
        /// instead of ApplySettingsByIDParam.
        /// </summary>
        [OperationContract]
        ClientFeatureSettingsItem GetClientFeatureSettings(IDParam netgroupId);

        [OperationContract]
        void SetClientFeatureSettings(ClientFeatureSettingsParam param);

        /// <summary>
        /// The parameter type is written with its full Report namespace, so it is bound to exactly
        /// that type whatever the using directives import; the container around it is reached
        /// through the imports.
        /// </summary>
        [OperationContract]
        void EnableDeviceType(NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EnableDeviceTypeParam> param);

        [OperationContract]
        void EnableDeviceViaWhitelistEntry(NetgroupIDSettingsContainer<EnableDeviceViaWhitelistEntryParam> param);

        /// <summary>
        /// The ids and the string travel as one pair. The contract places no constraint on the
        /// string, so an empty or null string is sent like any other value.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.ApplicationControlRuleItem> GetByParentHash(ItemPair<IDsParam, string> param);

        /// <summary>
        /// This is the only Apply operation here that returns a value: the console receives an
        /// IDsParam in the reply, while every other Apply operation returns void.
        /// </summary>
        [OperationContract]
        IDsParam ApplyApplicationControlSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.ApplicationControlSettings> param);

        [OperationContract]
        void ApplyDeviceControlSettings(ApplySettingsByIDParam<DeviceControlSettings> param);

        [OperationContract]
        void ApplyContentControlSettings(ApplySettingsByIDParam<WebContentSettings> param);

        [OperationContract]
        void ApplyInternetControlSettings(ApplySettingsByIDParam<InternetControlSettings> param);

        /// <summary>
        /// This write wraps its settings in NetgroupIDSettingsContainer rather than
        /// ApplySettingsByIDParam, so its request schema differs from most Apply operations.
        /// ApplyExchangeAntiSpamSettings names its AntiSpamSettings with the full Exchange
        /// namespace instead.
        /// </summary>
        [OperationContract]
        void ApplyAntiSpamSettings(NetgroupIDSettingsContainer<AntiSpamSettings> param);

        [OperationContract]
        void ApplyWebSettings(NetgroupIDSettingsContainer<WebSettingsWithAuditing> param);

        [OperationContract]
        GetAntiSpamSettingsResult GetAntiSpamSettings(GetSettingsParam param);

        [OperationContract]
        void EnableAuditHttp(IDsParam machineNames);

        /// <summary>
        /// The reply type sits in Database.Infrastructure.PolicyManager, while
        /// ApplyApplicationControlSettings writes a type from
        /// Database.PolicyManager.Infrastructure. The two namespaces differ, so the read and the
        /// write use separate types.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetApplicationControlSettingsResult GetApplicationControlSettings(GetSettingsParam param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetDeviceControlSettingsResult GetDeviceControlSettings(GetSettingsParam param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetInternetControlSettingsResult GetInternetControlSettings(GetSettingsParam param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetContentControlSettingsResult GetContentControlSettings(GetSettingsParam machineNames);

        /// <summary>
        /// The matching read is GetFirewallSettings, which returns FirewallOverviewData from the
        /// same Firewall namespace, not FirewallSettings, so a value read cannot be sent back here
        /// as is.
        /// </summary>
        [OperationContract]
        void ApplyFirewallSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallSettings> items);

        [OperationContract]
        void ActivateFirewall(IDsParam netgroupIDs);

        /// <summary>
        /// The path comes back as a string. Null and an empty string are distinct replies, and the
        /// contract itself does not say which of them means that no path exists.
        /// </summary>
        [OperationContract]
        string GetDefaultBackupArchivePath(IDParam netgroupId);

        [OperationContract]
        GetWebSettingsResult GetWebSettings(GetSettingsParam param);

        [OperationContract]
        void ApplyWebWhitelistItems(ApplyWebWhitelistItemsParamWithAuditing applyWebWhitelistItems);

        /// <summary>
        /// Query and result types come in pairs here: FileFolderQueryItem with FileFolderResult,
        /// FileInfoQuery with FileInfoResult, and DeviceInfoQuery with DeviceInfoResult. Each pair
        /// is used by one operation only in this interface.
        /// </summary>
        [OperationContract]
        FileFolderResult GetClientFolders(FileFolderQueryItem query);

        [OperationContract]
        FileInfoResult GetFileInfo(FileInfoQuery query);

        [OperationContract]
        DeviceInfoResult GetDeviceInfo(DeviceInfoQuery query);

        /// <summary>
        /// Here the IDsParam is the second item of the pair, while SetUpdate, SetRebootMode and
        /// others put it first. ItemPair's data contract name follows the argument order, so these
        /// are different types on the wire.
        /// </summary>
        [OperationContract]
        void AddClientMessage(ItemPair<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.ClientMessageParam, IDsParam> param);

        [OperationContract]
        void DeleteMessageItems(IDsParam ids);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.GetClientMessagesResult GetClientMessageItems(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.GetClientMessagesParam param);

        /// <summary>
        /// The reply is serialized after this method returns. A lazily built sequence is therefore
        /// enumerated only at that point. Any work inside it runs, and any exception it throws
        /// surfaces, outside the operation body, where a try/catch in the implementation no longer
        /// applies.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.IEnumerable<ServerEndpointConnectivity> CheckConnectivity(System.Collections.Generic.List<string> serverNames);

        /// <summary>
        /// bool? gives a third result. Callers must handle null apart from true and false rather
        /// than reading it as false.
        /// </summary>
        [OperationContract]
        bool? IsAntiSpamEnabled(IDsParam param);

        /// <summary>
        /// The method name puts Mobile before Exchange, while the result type puts it after. The
        /// action is built from the method name, so callers must use GetMobileExchangeSettings.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeMobileSettingsResult GetMobileExchangeSettings(IDParam netgroupId);

        /// <summary>
        /// Unlike IsAntiSpamEnabled, this returns a plain bool, so there is no third answer and the
        /// reply is always true or false.
        /// </summary>
        [OperationContract]
        bool IsExchangeScanJobEnabled(IDsParam netgroupIDs);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeSettingsResult GetExchangeSettings(GetSettingsParam netgroupIDs);

        /// <summary>
        /// Exchange settings are written as an ItemPair of ids and settings, whereas the Exchange
        /// anti-spam write uses ApplySettingsByIDParam, so the two requests have unrelated schemas.
        /// </summary>
        [OperationContract]
        void ApplyExchangeSettings(ItemPair<IDsParam, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.ExchangeSettings> machineNamesAndItem);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeMailboxResult> GetExchangeMailboxes(
            IDsParam netgroupIds);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job.InitExchangeScanJobData GetInitExchangeScanJobData(IDParam netgroupId);

        /// <summary>
        /// The first item is a bool?, so null here is a separate outcome from false and must be
        /// checked before the settings in the second item are used.
        /// </summary>
        [OperationContract]
        ItemPair<bool?, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeAntiSpamSettingsResult>
            GetExchangeAntiSpamSettings(GetSettingsParam param);

        [OperationContract]
        void ApplyExchangeAntiSpamSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.AntiSpamSettings> p);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateInstallPackageResult CreateLiMaInstallScript(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateLiMaInstallScriptParam param);

        /// <summary>
        /// This takes the same CreateLiMaInstallScriptParam as CreateLiMaInstallScript and returns
        /// the same CreateInstallPackageResult. The two requests are therefore identical in shape,
        /// and only the action tells the service which operation to run.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateInstallPackageResult CreateMacInstallPackage(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateLiMaInstallScriptParam param);

        /// <summary>
        /// Windows packages have their own CreateWindowsInstallPackageParam but share
        /// CreateInstallPackageResult, so a change to that result type affects all three create
        /// operations.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateInstallPackageResult CreateWindowsInstallPackage(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateWindowsInstallPackageParam param);

        [OperationContract]
        void EnableScanJobs(EnableJobParam id);

        [OperationContract]
        LoadJobsResult LoadJobs(LoadJobsParam param);

        /// <summary>
        /// The job operations take JobIDsParam rather than IDsParam. The two are declared as
        /// different types, so the job id requests have a schema of their own.
        /// </summary>
        [OperationContract]
        void DeleteJobs(JobIDsParam param);

        [OperationContract]
        void AbortJobs(JobIDsParam param);

        [OperationContract]
        void RestartJobs(RestartJobsParam param);

        [OperationContract]
        void AddScanJobs(AddScanJobsParam param);

        [OperationContract]
        void DeleteScanJobLogs(IDsParam logIDs);

        [OperationContract]
        System.Collections.Generic.List<ScanJobLogItem> GetScanJobLogs(IDParam jobID);

        /// <summary>
        /// The five ReportAction operations all take a bare IDsParam, so their requests share one
        /// shape and only the action selects which of them runs. A body sent to a different one of
        /// the five is still read without error.
        /// </summary>
        [OperationContract]
        void ReportActionDeleteFiles(IDsParam param);

        [OperationContract]
        void ReportActionMoveToQuarantine(IDsParam param);

        [OperationContract]
        void ReportActionMoveFromQuarantine(IDsParam param);

        [OperationContract]
        void ReportActionCureVirus(IDsParam netgroupIDs);

        [OperationContract]
        void ReportActionCureVirusMoveFromQuarantine(IDsParam netgroupIDs);

        [OperationContract]
        void UpdateScanJobById(JobItem job);

        /// <summary>
        /// The Postfix and Squid reads use GetSettingsParam like the other settings reads, and
        /// their writes use ApplySettingsByIDParam. The result and settings types sit in the Linux
        /// namespace and are written in full.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetPostfixAntiSpamSettingsResult GetPostfixAntiSpamSettings(
               GetSettingsParam netgroupIDs);

        [OperationContract]
        void ApplyPostfixAntiSpamSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.PostfixAntiSpamSettings> param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetPostfixCommonSettingsResult GetPostfixCommonSettings(
            GetSettingsParam netgroupIDs);

        [OperationContract]
        void ApplyPostfixCommonSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.PostfixCommonSettings> param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetSquidSettingsResult GetSquidSettings(
            GetSettingsParam netgroupIDs);

        [OperationContract]
        void ApplySquidSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.SquidSettings> param);

        /// <summary>
        /// A list of server names goes in and one list of AccountLoginItem comes back. The reply
        /// keeps no per-server grouping beyond whatever AccountLoginItem itself holds.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<AccountLoginItem> GetAccountLoginItems(System.Collections.Generic.List<string> serverName);

        /// <summary>
        /// A list of longs comes back for a list of items. Nothing in the types ties each returned
        /// long to an input item, so pairing them by position is a convention between the two
        /// sides, not something the contract enforces.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<long> AddAccountLogin(System.Collections.Generic.List<AccountLoginItem> item);

        /// <summary>
        /// UpdateAccountLoginPassword takes the same AccountLoginItem. The contract has no separate
        /// type for a password-only change, so every member of the item is serialized in either
        /// call.
        /// </summary>
        [OperationContract]
        void UpdateAccountLoginById(AccountLoginItem item);

        [OperationContract]
        void UpdateAccountLoginPassword(AccountLoginItem item);

        /// <summary>
        /// Dictionary keys are unique, so each string key appears once, with all its ids in one
        /// list. The lists themselves may be empty or hold the same id twice; nothing in the type
        /// prevents either.
        /// </summary>
        [OperationContract]
        void DeleteAccountLogin(
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<long>> item);

        /// <summary>
        /// GetClientServerMapping returns the same NetgroupMmsItem list type, but from a server
        /// name rather than an IDParam, so both replies change together if that type changes.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.NetgroupMmsItem> GetAssignedClients(
               IDParam param);

        #region Netgroup-Tab

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.NetgroupMmsItem> GetClientServerMapping(string serverName);

        #endregion Netgroup-Tab

        #region Server-Tab

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ServerItem> GetServerOverviewData(IDsParam param);

        /// <summary>
        /// Servers are named here through NamesParam, while DeleteServer and AllowSubnetAutoUpdate
        /// in the same region take IDsParam, so this region mixes name-based and id-based requests.
        /// </summary>
        [OperationContract]
        void SyncSubnetServer(NamesParam names);

        [OperationContract]
        void DeleteServer(IDsParam id);

        [OperationContract]
        void AllowSubnetAutoUpdate(IDsParam ids);

        #endregion Server-Tab

        /// <summary>
        /// The request type is GetNodesParam even though its element is named parentId. All
        /// returned ClientTreeItem entries arrive in one reply, so a large set is bounded by the
        /// console binding's message size limit.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<ClientTreeItem> GetNodes(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetNodesParam parentId);

        [OperationContract]
        bool CanBeMovedToOtherTenant(IDsParam param);

        [OperationContract]
        void UpdateComment(
               Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.UpdateCommentParam param);

        /// <summary>
        /// The request uses CollectionItemPair and the reply uses ItemPair; these are different
        /// generic types with different data contract names. The reply is a list of pairs, so the
        /// same string may appear in more than one entry, which a dictionary key would not allow.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<ItemPair<string, int>> ActivateClients(
               CollectionItemPair<string, IDParam> machineNamesAndNetgroupId);

        /// <summary>
        /// The int reply is always a number, because it cannot be null. A failed add therefore
        /// reaches the console either as a fault or as whatever number the service returns, and the
        /// contract reserves no value for failure.
        /// </summary>
        [OperationContract]
        int AddGroup(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AddGroupParam nameAndParentId);

        [OperationContract]
        void RenameGroup(ItemPair<IDParam, string> idAndName);

        [OperationContract]
        void UnbindNetgroupActiveDirectory(IDParam id);

        [OperationContract]
        NetgroupAdItem GetSelectADDialogData(IDParam id);

        [OperationContract]
        void AssignSubnetMms(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.UpdateNetgroupSubnetMmsParam param);

        [OperationContract]
        void MoveClient(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.MoveClientParam param);

        [OperationContract]
        void MoveGroup(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.MoveGroupParam param);

        /// <summary>
        /// The count comes back as an int, so it is bounded by Int32.MaxValue.
        /// GetChildrenCountByTenantId has its own parameter type but the same int reply.
        /// </summary>
        [OperationContract]
        int GetChildrenCountByNetgroupId(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetChildrenCountByNetgroupIdParam param);

        [OperationContract]
        int GetChildrenCountByTenantId(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetChildrenCountByTenantIdParam param);

        #region NodeControl

        #region RuleSets

        #region Firewall

        [OperationContract]
        void ApplyRuleSetChanges(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.RuleSetsViewApplyParam param);

        #region Profiles

        /// <summary>
        /// All policies go in one request as a list, so together they count against the service
        /// binding's MaxReceivedMessageSize. The void reply reports no outcome for the individual
        /// items.
        /// </summary>
        [OperationContract]
        void AddFirewallPolicy(System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AddFirewallPolicyParam> param);

        #endregion

        #endregion

        #region Applications

        /// <summary>
        /// Both the container and its argument are written with full namespaces here. Other
        /// operations reach NetgroupIDSettingsContainer through the using directives instead.
        /// </summary>
        [OperationContract]
        void EnableApplication(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.EnableApplicationParam>      param);

        #endregion

        #endregion

        #region ContentCtrl

        /// <summary>
        /// Adding an entry and removing a URL use separate parameter types,
        /// AddContentCtrlWhiteBlacklistItemParam and DeleteUrlFromContentBlacklistParam, so the two
        /// requests are versioned independently.
        /// </summary>
        [OperationContract]
        void InsertGlobalContentControlListEntry(AddContentCtrlWhiteBlacklistItemParam param);

        [OperationContract]
        void RemoveUrlFromContentBlacklist(DeleteUrlFromContentBlacklistParam param);

        /// <summary>
        /// This operation sits inside the ContentCtrl region, but regions only group source text;
        /// the operation's action and messages are the same wherever it appears in the interface.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallOverviewData GetFirewallSettings(GetSettingsParam param);

        #endregion ContentCtrl

        #region Behaviour Blocker

        [OperationContract]
        void InsertBehaviourWhitelistItem(InsertBehaviourWhitelistItemParam param);

        [OperationContract]
        void InsertBeastWhitelistItem(InsertBeastWhitelistItemParam param);

        #endregion Behaviour Blocker

        #region FirewallRules

        [OperationContract]
        void AddFirewallRuleSet(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.AddFirewallRuleSetData ruleSetData);

        /// <summary>
        /// Deleting reports its outcome as a bool, whereas AddFirewallRuleSet returns nothing. The
        /// bool cannot carry a reason, so any detail beyond yes or no reaches the console only as a
        /// fault.
        /// </summary>
        [OperationContract]
        bool DeleteFirewallRuleSet(IDParam profileId);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet> GetFirewallRuleSets(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.GetFirewallRulesetParam param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet GetFirewallRuleSet(IDParam profileID);

        #endregion FirewallRules

        [OperationContract]
        System.Collections.Generic.List<WebWhitelistItem> GetWebWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds);

        /// <summary>
        /// The rule set and its rules are fetched with the same kind of IDParam through two
        /// separate operations. Each call is its own request, so the data can change between the
        /// two reads.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRule> GetFirewallRules(IDParam profileId);

        /// <summary>
        /// Entries are added by IDsParam alone, while the matching whitelist reads select by lists
        /// of long? tenant id pairs, so adds and reads use different request shapes.
        /// </summary>
        [OperationContract]
        void AddToAntiRansomwareWhitelist(IDsParam ids);

        [OperationContract]
        void AddToExploitWhitelist(IDsParam ids);

        #endregion NodeControl

        #region Report ToolBox

        /// <summary>
        /// Only one PagedDataResult comes back per call, so each page is a separate request, and
        /// the underlying data can change between pages.
        /// </summary>
        [OperationContract]
        PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ServerLogItem> GetLogs(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.GetLogsParam param);

        [OperationContract]
        void BlockKeyboard(IDsParam reportIDs);

        [OperationContract]
        void AddToAntiSpamBlackWhitelist(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.AddToAntiSpamBlackWhitelistParam param);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem> LoadReportChildren(IDParam reportId);

        [OperationContract]
        System.Collections.Generic.List<InfectionInfo> GetToplistInfectedClients(StatisticParam param);

        /// <summary>
        /// A list of pairs, unlike the Dictionary returned by GetToplistSenders, keeps the order
        /// the service produced and allows the same name twice. The console can assume neither
        /// uniqueness nor sort order from the type.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<ItemPair<string, int>> GetToplistVirusNames(StatisticParam param);

        /// <summary>
        /// The Sender keys are rebuilt on the receiving side by adding them to a new dictionary.
        /// They must therefore stay distinct under whatever equality Sender defines on that side.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.Dictionary<Sender, int> GetToplistSenders(StatisticParam param);

        #region ReportList

        [OperationContract]
        PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem> GetReportItems(NetgroupIDSettingsContainer<GetReportItemsParam> param);

        /// <summary>
        /// The reports come back as a List built by the service. The contract does not tie the
        /// order or the count of the items to the ids that were sent.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem> GetReportItemsById(IDsParam param);

        /// <summary>
        /// SetLogsAsRead takes the identical ItemPair&lt;IDsParam, bool&gt;, so the two requests
        /// have the same shape and only the action separates report ids from log ids.
        /// </summary>
        [OperationContract]
        void SetReportsAsRead(ItemPair<IDsParam, bool> idsAndRead);

        [OperationContract]
        void SetLogsAsRead(ItemPair<IDsParam, bool> idsAndRead);

        /// <summary>
        /// DeleteReports takes the same DeleteReportsParam, so both requests share one schema and
        /// the action alone tells them apart.
        /// </summary>
        [OperationContract]
        void DeleteQuarantaineFile(DeleteReportsParam param);

        [OperationContract]
        void DeleteReports(DeleteReportsParam param);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ExportReportItem> ExportReportItems(IDsParam param);

        [OperationContract]
        void AddTestAlert(AddTestAlertParam param);

        [OperationContract]
        void EditComments(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EditCommentsParam param);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.CommentItem> GetCommentHistory(IDParam reportId);

        /// <summary>
        /// The whole content comes back as a single string in one reply. Its size is limited by the
        /// console binding's MaxReceivedMessageSize and its MaxStringContentLength reader quota.
        /// Content over those limits makes the call fail on receipt; it is not truncated.
        /// GetExecutedReport, GetServerStatusLogFile, GetInstallLog and
        /// GetRemoteInstallLinuxClientLog are bound the same way.
        /// </summary>
        [OperationContract]
        string DownloadQuarantineFile(IDParam param);

        #endregion ReportList

        #region ReportHistory

        [OperationContract]
        void DeleteReportHistoryItems(IDsParam p);

        [OperationContract]
        void ExecuteReportNow(IDsParam param);

        [OperationContract]
        string GetExecutedReport(IDParam param);

        [OperationContract]
        System.Collections.Generic.List<ReportHistoryItem> GetReportHistory(IDParam param);

        #endregion ReportHistory

        #region ReportDefinitions

        /// <summary>
        /// Apart from a fault, the bool reply is the only signal of the outcome.
        /// AddReportDefinition answers with a bool in the same way, while
        /// UpdateReportDefinitionByStartupWizard returns nothing.
        /// </summary>
        [OperationContract]
        bool UpdateReportDefinition(UpdateReportDefinitionParam report);

        [OperationContract]
        void UpdateReportDefinitionByStartupWizard(UpdateReportDefinitionByGuid definition);

        /// <summary>
        /// Ids go in as one IDsParam but come back as a list of separate IDParam objects, so the
        /// console reads the two shapes differently. A null reply and an empty reply are distinct.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<IDParam> DeleteMailGroups(IDsParam items);

        [OperationContract]
        void AddMailGroups(AddMailGroupItemsParam items);

        [OperationContract]
        GetReportDefinitionResult GetReportDefinition(GetReportDefinitionParam id);

        [OperationContract]
        System.Collections.Generic.List<ReportModuleInfo> GetReportModuleInfos(GetReportModuleInfosParam p);

        /// <summary>
        /// The preview is returned as one string in one reply, so it is subject to the same console
        /// size limits as the other operations that return a string.
        /// </summary>
        [OperationContract]
        string GetReportDefinitionPreview(GetReportDefinitionPreviewParam report);

        [OperationContract]
        bool AddReportDefinition(AddReportDefinitionParam report);

        [OperationContract]
        PagedDataResult<ReportDefinition> GetReportDefinitions(GetReportDefinitionsParam p);

        [OperationContract]
        void DeleteReportDefinition(IDsParam p);

        [OperationContract]
        System.Collections.Generic.List<MailGroupItem> GetMailGroupItems(System.Collections.Generic.List<string> serverNames);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetMailOptionsResult GetMailOptions(System.Collections.Generic.List<string> serverNames);

        [OperationContract]
        void SetMailOptions(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMailOptionsParam param);

        /// <summary>
        /// The void reply returns no ids for the clones, so the console has to read them through a
        /// later call such as GetReportDefinitions.
        /// </summary>
        [OperationContract]
        void CloneReportDefinitions(IDsParam param);

        #endregion ReportDefinitions

        #endregion Report ToolBox

        #region Restore Tab

        [OperationContract]
        string GetRestoreJobSummary(IDParam id);

        [OperationContract]
        void EnableRestoreJobs(EnableJobParam jobs);

        /// <summary>
        /// The RestoreJobItem list returned here is the same type that UpdateRestoreJobsById
        /// accepts, so items read back from the add can be sent to the update unchanged.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<RestoreJobItem> AddRestoreJob(ItemPair<IDParam, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job.AddRestoreJobParam> param);

        [OperationContract]
        void UpdateRestoreJobsById(System.Collections.Generic.List<RestoreJobItem> jobs);

        #endregion Restore Tab

        #region Server Tab

        #region ServerStatus

        [OperationContract]
        string GetServerStatusLogFile(string serverName);

        /// <summary>
        /// The server name and a bool flag travel as an ItemPair. The flag is identified only by
        /// its place as the second item.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetServerStateResult GetServerState(ItemPair<string, bool> param);

        #endregion ServerStatus

        #region ServerSettings

        #region AppUpdate

        /// <summary>
        /// Server settings of this kind are read with a list of server names and written inside
        /// ServerSettingsContainer, so the read and the write of the same item type use different
        /// request wrappers.
        /// </summary>
        [OperationContract]
        void ApplyApplicationFilesUpdateSettings(
            ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ApplicationFilesUpdateSettingsItem> settings);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ApplicationFilesUpdateSettingsItem GetApplicationFilesUpdateSettings(System.Collections.Generic.List<string> serverNames);

        #endregion AppUpdate

        #region MoveClients

        /// <summary>
        /// MoveClientsByRules sends the same SetMoveClientSettingsParam, so the two operations
        /// share one request schema and differ only by action.
        /// </summary>
        [OperationContract]
        void SetMoveClientSettings(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMoveClientSettingsParam param);

        [OperationContract]
        void MoveClientsByRules(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMoveClientSettingsParam param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.MoveClientSettings GetMoveClientSettings(string serverName);

        #endregion MoveClients

        #region SignatureUpdate

        /// <summary>
        /// Both items of the pair are strings, so swapping them still compiles on the console; only
        /// their position tells the service which string is which.
        /// </summary>
        [OperationContract]
        bool CheckPathForArchive(ItemPair<string, string> path);

        [OperationContract]
        void UpdateAuthorization(UpdateAuthorizationParam param);

        [OperationContract]
        void MigrateSources(IDsParam sources);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetNewReportDefinitionDataResult GetNewReportDefinitionData(
            System.Collections.Generic.List<string> serverNames);

        #endregion SignatureUpdate

        #region ClientSearch

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetClientSearchStateResult GetSearchClientData(
            Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetClientSearchStateParam p);
        /// <summary>
        /// StartClientSearch returns a SearchClientsResult in its own reply, while
        /// GetSearchClientData returns a separate state result. The contract sets no order between
        /// the two calls.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SearchClientsResult StartClientSearch(
            Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SearchClientsParam p);

        #endregion ClientSearch

        #region Firewall

        /// <summary>
        /// The rule set crosses the wire as a byte array. Its length counts against the receiving
        /// side's MaxArrayLength reader quota and MaxReceivedMessageSize. For this reply the
        /// console's limits apply; for the argument of DeserializeFirewallRuleSet the service's
        /// limits apply.
        /// </summary>
        [OperationContract]
        byte[] SerializeFirewallRuleSet(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet obj);

        /// <summary>
        /// A null array and an empty array are distinct arguments on the wire, and the contract
        /// lets the console send either one.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet DeserializeFirewallRuleSet(byte[] obj);

        #endregion Firewall

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetLicenseInfoLinkParamsResult GetLicenseInfoLinkParams(string serverName);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.LicenseResult
            GetLicenseInfoForTenant(string serverName);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.LanguageCode>
            GetAvailableReportLanguageCodes(System.Collections.Generic.List<string> serverName);

        #region remote Install

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.InstallConfigInfoItem GetInstallConfigInfo(IDParam netgroupId);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.InstallInfoItem> GetInstallInfo(System.Collections.Generic.List<string> param);

        [OperationContract]
        void RemoteInstall(RemoteInstallParam itemAndFirewall);

        [OperationContract]
        string GetInstallLog(IDParam param);

        [OperationContract]
        string GetRemoteInstallLinuxClientLog(string serverName);

        #endregion remote Install

        #region package Install

        [OperationContract]
        void DeleteInstallInfo(IDsParam ids);

        /// <summary>
        /// Packages are deleted by sending whole InstallPackage objects rather than ids, so every
        /// member of each package is serialized into the request.
        /// </summary>
        [OperationContract]
        void DeleteInstallPackages(
            System.Collections.Generic.List<InstallPackage>
                param);

        #endregion package Install

        #region serverLog

        [OperationContract]
        void
            DeleteServerLogsByIDs(IDsParam ids);

        /// <summary>
        /// The export returns every matching ServerLogItem in one list, not a PagedDataResult page
        /// as GetLogs does, so its size is bounded by the console's limits for a single reply.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ServerLogItem>
            ExportServerLogItems(
            Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ExportServerLogParam param);

        #endregion serverLog

        #region ServerSignatureUpdate

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.SignatureFilesUpdateSettingsItem GetSignatureUpdateSettings(System.Collections.Generic.List<string> serverNames);

        [OperationContract]
        void
            ApplySignatureUpdateSettings(
            ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.SignatureFilesUpdateSettingsItem> param);

        #endregion ServerSignatureUpdate

        #region ServerUpdate

        /// <summary>
        /// This read wraps a bool in the same ServerSettingsContainer type that the writes use,
        /// while most other server settings reads nearby take a plain list of server names.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.UpdateServerSettings GetUpdateServerSettings(ServerSettingsContainer<bool> param);

        #endregion ServerUpdate

        #region ServerRollback

        /// <summary>
        /// RollbackSettings is both the reply of GetRollbackSettings and the second item of this
        /// pair, so a value that was read can be sent back unchanged together with its server name.
        /// </summary>
        [OperationContract]
        void
            SetEngineRollbackSettings(ItemPair<string, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.RollbackSettings> param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.RollbackSettings GetRollbackSettings(string serverName);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetServerAlertSettingsViewDataResult GetServerAlertSettingsViewData(System.Collections.Generic.List<string> p);

        #endregion ServerRollback

        #region Client Settings

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ClientSetupAgentData GetClientSetupAgentData(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetClientSetupAgentDataParam p);

        [OperationContract]
        void SetClientSetupAgentData(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ClientSetupAgentParam item);

        #endregion Client Settings

        /// <summary>
        /// The matching read, GetServerAlertSettingsViewData, takes a list of server names and
        /// returns a result type that differs from the param type written here.
        /// </summary>
        [OperationContract]
        void SetServerAlertSettingsViewData(
            Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetServerAlertSettingsViewDataParam
                item);

        [OperationContract]
        string GetBackupPassword(string serverName);

        /// <summary>
        /// The serializer carries the value's DateTimeKind. A Utc value arrives as UTC. A Local
        /// value is sent with its offset and read back in the receiver's local time. An Unspecified
        /// value arrives unspecified, so comparisons on the console depend on which kind the
        /// service returns.
        /// </summary>
        [OperationContract]
        System.DateTime GetLastMmsSignatureUpdateTime(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.GetLastMmsSignatureUpdateTimeParam p);

        [OperationContract]
        void DoInternetUpdate(DoInternetUpdateParam param);

        #region ReportStat

        [OperationContract]
        System.Collections.Generic.List<ReportStatisticItem> GetReportStatistic(
            Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.GetReportStatisticParam param);

        #endregion ReportStat

        #region Tenant

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem
            CreateTenant(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.CreateTenantParam param);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem>
            ReadTenants(System.Collections.Generic.List<string> serverNames);

        /// <summary>
        /// UpdateTenant returns a TenantItem as well, so after either call the console holds the
        /// item deserialized from the service's reply, which is a separate object from the one it
        /// sent.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem
            UpdateTenant(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem tenant);

        [OperationContract]
        void
            DeleteTenants(
            System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem
            > tenants);
        /// <summary>
        /// Each call is a separate request. The contract carries nothing that links an identifier
        /// returned here to a later IsTenantIdentifierAvailable check or CreateTenant call.
        /// </summary>
        [OperationContract]
        string
            GenerateTenantIdentifier(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.GenerateTenantIdentifierParam param);
        [OperationContract]
        bool IsTenantIdentifierAvailable(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.IsIdentifierAvailableParam param);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> ReadTenantsByIdentifier(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.ReadTenantsByIdentifierParam param);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> ReadTenantsByLoginName(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.ReadTenantsByLoginParam param);

        #endregion Tenant

        [OperationContract]
        void UnblockWebContentCategory(UnblockWebContentParam param);

        [OperationContract]
        System.Collections.Generic.List<WebContentCategoryItem> GetWebContentCategories(
            System.Collections.Generic.List<string> servers);

        #endregion ServerSettings

        #endregion Server Tab

        /// <summary>
        /// The address is returned as a plain string, so the contract does not check its format.
        /// Null and an empty string are distinct replies.
        /// </summary>
        [OperationContract]
        string GetLocalIP(string serverName);

        [OperationContract]
        bool Import(ImportParam param);

        /// <summary>
        /// The export arrives as one byte array in a single reply. Its size is capped by the
        /// console binding's MaxReceivedMessageSize and MaxArrayLength quota, and a larger export
        /// fails as a whole.
        /// </summary>
        [OperationContract]
        byte[] Export(ExportParam param);

        /// <summary>
        /// The server name list and the int travel as one pair. Here the type is written as the
        /// ItemPair in Database.Infrastructure, and the list type argument gives this closed
        /// ItemPair a data contract name of its own.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<LicenseInfo> GetLicenseCount(
            Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ItemPair<System.Collections.Generic.List<string>, int
            > p);

        /// <summary>
        /// This takes an AddLoginsParam and returns a list of CommonServerSettings in the same
        /// round trip. RemoveLogin, by contrast, takes a single server string and returns nothing.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<CommonServerSettings> AddLogins(AddLoginsParam data);

        /// <summary>
        /// This operation takes no argument. Whatever it ends is therefore decided on the service
        /// side from the call's context, not from anything in the request body.
        /// </summary>
        [OperationContract]
        void Logout();

        [OperationContract]
        void
            RemoveLogin(
            string server);

        [OperationContract]
        void ApplyUpdateServerSettings(
            ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.UpdateServerSettings
            > param);

        /// <summary>
        /// GetStepwiseUpdateSettings returns the StepwiseUpdateSettingsItem that is wrapped here,
        /// so one type serves both the read and the write direction.
        /// </summary>
        [OperationContract]
        void ApplyStepwiseUpdateSettings(ServerSettingsContainer<StepwiseUpdateSettingsItem> param);

        [OperationContract]
        StepwiseUpdateSettingsItem GetStepwiseUpdateSettings(System.Collections.Generic.List<string> serverNames);

        [OperationContract]
        void
            ApplyBackupServerSettings(ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerBackupSettingsItem> param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerBackupSettingsItem GetBackupServerSettings(System.Collections.Generic.List<string> serverNames);

        /// <summary>
        /// Sync settings are written through NetgroupIDSettingsContainer and read with a single
        /// IDParam. The neighbouring server settings instead use ServerSettingsContainer for writes
        /// and lists of server names for reads.
        /// </summary>
        [OperationContract]
        void
            ApplySyncSettings(NetgroupIDSettingsContainer
                <Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SyncSettings> param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SyncSettings GetSyncSettings(IDParam idParam);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerSettingsCleanUpItem GetCleanUpSettings(System.Collections.Generic.List<string> serverNames);

        [OperationContract]
        void
            ApplyCleanUpSettings(
            ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerSettingsCleanUpItem> param);

        [OperationContract]
        System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.InstallPackage> GetInstallPackages(
            Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.GetInstallPackagesParam param);

        [OperationContract]
        NotificationBarData GetNotificationBarData(GetNotificationBarDataParam param);

        [OperationContract]
        void SetProcessAction(SetProcessActionParam param);

        [OperationContract]
        void SetTelemetry(SetTelemetryParam param);

        [OperationContract]
        bool IsActionGuidSet(IsActionGuidSetParam param);

        #region AdminConfig

        /// <summary>
        /// The read returns AdminConfigDto, but the write takes SetAdminConfigParam, so the two
        /// directions have separate schemas.
        /// </summary>
        [OperationContract]
        AdminConfigDto GetAdminConfig(string serverName);

        [OperationContract]
        void SetAdminConfig(SetAdminConfigParam adminConfig);

        #endregion AdminConfig

        #region Software/Hardware-Inventory

        /// <summary>
        /// Software inventory is paged with a plain GetSoftwareInventoryParam, while hardware
        /// inventory wraps its param in NetgroupIDSettingsContainer. Both replies hold one
        /// PagedDataResult page per call.
        /// </summary>
        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PagedDataResult<SoftwareInventoryItem> GetSoftwareInventory(GetSoftwareInventoryParam param);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client.GetSoftwareInventoryUpdatesResult GetSoftwareInventoryUpdates(IDParam softwareInventoryId);

        [OperationContract]
        Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.HardwareInventoryItem> GetHardwareInventory(
            NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetHardwareInventoryParam> param);

        #endregion Software/Hardware-Inventory

        #region Patching

        [OperationContract]
        GetPatchingOverviewResult GetPatchingOverview(GetPatchingOverviewParam param);

        [OperationContract]
        System.Collections.Generic.List<PatchingOverviewItem> GetSupersededOverview(GetSupersededOverviewParam param);

        [OperationContract]
        bool HasDisabledPatchManagement(IDsParam netgroupIDs);

        /// <summary>
        /// GetPatchSignaturesParam is also the second item of GetSupersededPatches' ItemPair, so a
        /// change to it alters both requests. Here it is wrapped in NetgroupPagingContainer
        /// instead.
        /// </summary>
        [OperationContract]
        GetPatchSignaturesResult GetPatchSignatures(NetgroupPagingContainer<GetPatchSignaturesParam> param);

        [OperationContract]
        System.Collections.Generic.List<PatchSignature> GetPatchSignaturesByIDs(IDsParam ids);

        [OperationContract]
        System.Collections.Generic.List<PatchSignature> GetSupersededPatches(ItemPair<IDParam, GetPatchSignaturesParam> param);

        [OperationContract]
        void BlacklistPatches(BlacklistPatchParam param);

        [OperationContract]
        void SetPatchPriority(SetPatchPriorityParam param);

        [OperationContract]
        GetPatchSettingsResult GetPatchSettings(GetSettingsParam param);

        [OperationContract]
        void ApplyPatchSettings(ApplySettingsByIDParam<PatchSettings> param);

        /// <summary>
        /// Deploy jobs can be sent as a list of AddDeployJobsParam in one request, or through
        /// AddDeployJobsByPatchIDParam. In either case the void reply returns no job ids.
        /// </summary>
        [OperationContract]
        void AddNewDeployJobs(System.Collections.Generic.List<AddDeployJobsParam> jobs);

        [OperationContract]
        void AddDeployJobsByPatchID(AddDeployJobsByPatchIDParam param);

        /// <summary>
        /// The detect-job operations mirror the deploy pair but have their own parameter types, so
        /// a change to one pair's types does not affect the other pair.
        /// </summary>
        [OperationContract]
        void AddNewDetectJobs(System.Collections.Generic.List<AddDetectJobsParam> jobs);

        [OperationContract]
        void AddDetectJobsByPatchID(AddDetectJobsByPatchIDParam param);

        #endregion Patching
    }
}
