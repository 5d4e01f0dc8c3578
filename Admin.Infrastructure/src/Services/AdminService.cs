/*
 * Implements IAdminService by forwarding each operation to the RequestManager of the current
 * session, read anew through the session manager every time Db is used. Most methods unpack the
 * incoming parameter object (an ItemPair, a container of netgroup ids and settings, or a plain id)
 * into the arguments the matching request object wants, and pass its result straight back. A few
 * combine several requests into one result or run them in a fixed order, such as loading or
 * deleting jobs, reading a report definition with its mail groups, or logging in and then reading
 * server settings. Firewall rule sets are turned into and out of XML bytes locally, with no
 * request.
 */
using System;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database;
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

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// Serves IAdminService in the console's own process: each operation is a request of the
    /// shared RequestManager, which reaches the management servers, or several of them put
    /// together; the firewall rule set files are written and read locally.
    /// </summary>
    internal sealed class AdminService : IAdminService
    {
        private readonly IAdminServiceSessionManager _sessionManager;
        private readonly Version _productVersion;

        /// <summary>
        /// Internal, so instances are created only inside this assembly; both values are stored as
        /// given, without checks.
        /// </summary>
        internal AdminService(IAdminServiceSessionManager sessionManager, Version productVersion)
        {
            _sessionManager = sessionManager;
            _productVersion = productVersion;
        }

        /// <summary>
        /// Not cached: each read of Db calls GetDb. An operation therefore always uses the
        /// RequestManager the session manager returns at that moment, and a method that touches Db
        /// several times calls GetDb each time.
        /// </summary>
        private RequestManager Db => _sessionManager.GetDb();

        public void DeleteAdServerDomainItem(IDsParam param)
        {
            Db.NodeRequests.DeleteAdServerDomainItem(param);
        }

        public GetAdGroupsResult GetAdGroups(GetAdGroupsParam param)
        {
            // Unpacks the server name and the single server domain id from the parameter object;
            // the group items come back from the node requests unchanged.
            return Db.NodeRequests.GetAdGroupItems(param.Server, param.ServerDomainId);
        }

        public System.Collections.Generic.Dictionary<int, GetAdGroupsResult> GetAdGroupsFromAllServerDomains(GetAllAdGroupsParam getAllAdGroupsParam)
        {
            // Hands the server name and all its server domain ids to the node requests in one
            // call. The int-keyed dictionary is passed back exactly as the node requests build it.
            return Db.NodeRequests.GetAdGroupItemsFromAllServerDomains(getAllAdGroupsParam.Server, getAllAdGroupsParam.ServerDomainIds);
        }

        public AssignAdGroupState AssignAdGroup(AssignAdGroupParam param)
        {
            return Db.NodeRequests.AssignGroup(param);
        }

        /// <summary>
        /// Overloaded on the node requests: given a server name it returns every server domain of
        /// that server, while the IDParam form below returns one domain's login item.
        /// </summary>
        public System.Collections.Generic.List<AdServerDomainItem> GetAdServerDomains(string server) => Db.NodeRequests.GetAdServerDomain(server);

        public AdLoginItem GetAdServerDomain(IDParam id) => Db.NodeRequests.GetAdServerDomain(id);

        public void AddAdDomain(AdLoginItem login)
        {
            Db.NodeRequests.AddADDomain(login);
        }

        public void UpdateAdDomain(ItemPair<IDParam, AdLoginItem> login)
        {
            // Only login.Value reaches the node requests; the IDParam in login.Key is not passed,
            // so whatever identifies the domain to update must come from the AdLoginItem itself.
            Db.NodeRequests.UpdateAdDomain(login.Value);
        }

        public void SyncAd(SyncAdParam param)
        {
            // SyncAD takes the server name and a netgroup id as two separate arguments, both taken
            // from the parameter.
            Db.NodeRequests.SyncAD(param.ServerName, param.NetgroupId);
        }

        public AdCheckServerDomainResultEnum AdCheckServerDomain(AdLoginItem credentials) => Db.NodeRequests.AdCheckServerDomain(credentials);

        public void EnableBackupJobs(EnableJobParam ids)
        {
            Db.JobRequests.EnableBackupJob(ids);
        }

        public void ImportBackupArchives(ImportBackupArchivesParam pathsAndPassword)
        {
            Db.JobRequests.ImportBackupArchives(pathsAndPassword);
        }

        public void AddBackupJobDefinitionItem(AddBackupJobParam job)
        {
            Db.JobRequests.AddBackupJob(job);
        }

        public void UpdateBackupJobByID(BackupJobDefinitionItem job)
        {
            Db.JobRequests.UpdateBackupJob(job);
        }

        public System.Collections.Generic.List<BackupItem> GetBackups(BackupJobDefinitionItem jobDef) => Db.JobRequests.GetBackups(jobDef);

        public System.Collections.Generic.List<BackupArchiveEntryItem> GetBackupArchiveFileTree(BackupArchiveFileTreeParam param)
        {
            // Unpacks server name, database id, node and machine name in the order
            // BrowseBackupArchive takes them. The archive tree is read through the server
            // requests, not through the job requests that manage the backup jobs.
            return Db.ServerRequests.BrowseBackupArchive(param.ServerName, param.DbId, param.Node, param.MachineName);
        }

        /// <summary>
        /// Each whitelist kind (anti-ransomware, exploit protection, behavior blocker, Beast, and
        /// web further down) has a delete that takes item ids and a get that takes tenant pairs of
        /// a nullable long and a string. All of them are served by the protection requests.
        /// </summary>
        public void DeleteAntiRansomwareWhitelistItems(IDsParam p)
        {
            Db.ProtectionRequests.DeleteAntiRansomwareWhitelistItems(p);
        }

        public System.Collections.Generic.List<AntiRansomwareWhitelistItem> GetAntiRansomwareWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds) => Db.ProtectionRequests.GetAntiRansomwareWhitelistItems(tenantIds);

        public void DeleteExploitProtectionWhitelistItems(IDsParam p)
        {
            Db.ProtectionRequests.DeleteExploitProtectionWhitelistItems(p);
        }

        public System.Collections.Generic.List<ExploitProtectionWhitelistItem> GetExploitProtectionWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds) => Db.ProtectionRequests.GetExploitProtectionWhitelistItems(tenantIds);

        public void DeleteBehaviorBlockerWhitelistItems(IDsParam p)
        {
            Db.ProtectionRequests.DeleteBehaviorBlockerWhitelistItems(p);
        }

        public System.Collections.Generic.List<BehaviorBlockerWhitelistItem> GetBehaviorBlockerWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds) => Db.ProtectionRequests.GetBehaviorBlockerWhitelistItems(tenantIds);

        public void DeleteBeastWhitelistItems(IDsParam p)
        {
            Db.ProtectionRequests.DeleteBeastWhitelistItems(p);
        }

        public System.Collections.Generic.List<BeastWhitelistItem> GetBeastWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds) => Db.ProtectionRequests.GetBeastWhitelistItems(tenantIds);

        public bool ContainsCloseGapAvClients(IDsParam netgroupIDs) => Db.JobRequests.ContainsCloseGapAvClients(netgroupIDs);

        /// <summary>
        /// Builds the client details from three separate requests, each taking the id in a
        /// different shape. The client view and the hardware inventory want an IDsParam, while the
        /// netgroup item takes the IDParam itself.
        /// </summary>
        public ClientDetailsData GetClientDetails(IDParam machineName)
        {
            // Wraps the one id in an IDsParam so the set-based requests below can take it. It is
            // built once and used by both.
            var netgroupIds = new IDsParam(machineName);
            // The client view runs with a default GetClientsOverViewParam and only its first row
            // is kept. FirstOrDefault leaves ClientViewItem or HardwareInfo null when its request
            // returns no row, so callers must handle missing parts.
            return new ClientDetailsData
            {
                ClientViewItem = Db.ProtectionRequests.GetClientView(netgroupIds, new GetClientsOverViewParam()).Items.FirstOrDefault(),
                NetgroupItem = Db.NodeRequests.GetNetgroupItem(machineName),
                HardwareInfo = Db.NodeRequests.GetHardwareInventory(new NetgroupIDSettingsContainer<GetHardwareInventoryParam>
                {
                    NetgroupIDs = netgroupIds,
                    Param = new GetHardwareInventoryParam()
                }).PayLoad.FirstOrDefault()
            };
        }

        public ClientStateStatistics GetClientStateStatistics(IDsParam netgroupIDs) => Db.DashboardRequests.GetClientStateStatistics(netgroupIDs);

        public void ResetToDefault(IDsParam netgroupIDs)
        {
            Db.NodeRequests.ResetToDefault(netgroupIDs);
        }

        public void AddGuardExclude(AddGuardExcludeParam machineNameAndExclude)
        {
            Db.ProtectionRequests.AddMonitorExclude(machineNameAndExclude);
        }

        public System.Collections.Generic.List<PaginatorClientSettingsDataItem> GetPaginatorClientSettingsDataItems(IDsParam netgroupIDs) => Db.ProtectionRequests.GetPaginatorClientSettingsDataItems(netgroupIDs);

        public System.Collections.Generic.List<ClientStatisticsItem> GetClientStatistics(IDsParam machineNames) => Db.StatisticsRequests.GetClientStatistics(machineNames);

        public System.Collections.Generic.List<ClientStatusItem> GetClientStatusItems(IDsParam netgroupIDs) => Db.DashboardRequests.GetClientStatusItems(netgroupIDs);

        public void UninstallClients(NetgroupIDSettingsContainer<UninstallClientParam> param)
        {
            // The container's netgroup ids and uninstall parameter go to the install requests as
            // two separate arguments.
            Db.InstallRequests.UninstallClients(param.NetgroupIDs, param.Param);
        }

        public void DeleteNodes(IDsParam netgroupIds)
        {
            Db.NodeRequests.DeleteNodes(netgroupIds);
        }

        public System.Collections.Generic.List<int> GetIdsOfUsedRssAndTheContainingGroups(string serverName) => Db.NodeRequests.GetIdsOfUsedRssAndTheContainingGroups(serverName);

        public void SetAutoUpdate(SetAutoUpdateParam param)
        {
            // Unpacks the netgroup ids, the program flag and the enable flag into three arguments.
            Db.ProtectionRequests.SetAutoUpdate(param.NetgroupIDs, param.Program, param.Enable);
        }

        public void SetUpdate(ItemPair<IDsParam, bool> machineNamesAndProgram)
        {
            // The pair's Key holds the ids and its Value the bool that PerformManualUpdate takes
            // as its second argument. A manual update runs through the update requests, not the
            // protection requests used for auto update.
            Db.UpdateRequests.PerformManualUpdate(machineNamesAndProgram.Key, machineNamesAndProgram.Value);
        }

        public void EnableGuard(IDsParam netgroupIDs)
        {
            Db.ProtectionRequests.EnableGuard(netgroupIDs);
        }

        public void SetRebootMode(ItemPair<IDsParam, RebootModeType> netgroupIDsAndMode)
        {
            // Key carries the netgroup ids and Value the reboot mode applied to them.
            Db.ProtectionRequests.SetRebootMode(netgroupIDsAndMode.Key, netgroupIDsAndMode.Value);
        }

        public void EnableOutbreakShield(IDsParam param)
        {
            Db.ProtectionRequests.EnableOutbreakShield(param);
        }

        public void EnableOutlookPlugin(IDsParam param)
        {
            Db.ProtectionRequests.EnableOutlookPlugin(param);
        }

        public GetClientOverviewResult GetClientView(NetgroupIDSettingsContainer<GetClientsOverViewParam> param)
        {
            // The container is unpacked into ids and overview parameter; GetClientDetails above
            // calls the same request with a default parameter.
            return Db.ProtectionRequests.GetClientView(param.NetgroupIDs, param.Param);
        }

        public bool GetIsUninstallPending(IDsParam machineName) => Db.InstallRequests.GetIsUninstallPending(machineName);

        public GetEMailSettingsResult GetEMailSettings(GetSettingsParam param) => Db.ProtectionRequests.GetEMailSettings(param);

        public GetMonitorSettingsResult GetMonitorSettings(GetSettingsParam param) => Db.ProtectionRequests.GetMonitorSettings(param);

        public GetClientSettingsResult GetClientSettings(GetSettingsParam param) => Db.ProtectionRequests.GetClientSettings(param);

        public System.Collections.Generic.List<RemoteScanServer> GetRemoteScanServers(System.Collections.Generic.IEnumerable<string> serverNames) => Db.ProtectionRequests.GetRemoteScanServers(serverNames);

        /// <summary>
        /// The Apply…Settings methods here pass the whole ApplySettingsByIDParam, auditing data
        /// included, to the protection requests without unpacking it.
        /// </summary>
        public void ApplyEMailSettings(ApplySettingsByIDParam<EMailSettingsWithAuditing> param)
        {
            Db.ProtectionRequests.ApplyEMailSettings(param);
        }

        public void ApplyMonitorSettings(ApplySettingsByIDParam<MonitorSettingsWithAuditing> param)
        {
            Db.ProtectionRequests.ApplyMonitorSettings(param);
        }

        public void PutAuditingIntoServerLog(AuditingData auditingData)
        {
            Db.ProtectionRequests.PutAuditingIntoServerLog(auditingData);
        }

        public void ApplyClientSettings(ApplySettingsByIDParam<ClientSettingsWithAuditing> param)
        {
            Db.ProtectionRequests.ApplyClientSettings(param);
        }

        public ClientFeatureSettingsItem GetClientFeatureSettings(IDParam netgroupId) => Db.DashboardRequests.GetClientFeatureSettings(netgroupId);

        public void SetClientFeatureSettings(ClientFeatureSettingsParam param)
        {
            // Only the netgroup id and the settings are forwarded, as two arguments.
            Db.DashboardRequests.SetClientFeatureSettings(param.NetgroupID, param.Settings);
        }

        public void EnableDeviceType(NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EnableDeviceTypeParam> param)
        {
            Db.PolicyManagerRequests.EnableDeviceType(param);
        }

        public void EnableDeviceViaWhitelistEntry(NetgroupIDSettingsContainer<EnableDeviceViaWhitelistEntryParam> param)
        {
            // The argument order is the reverse of the container's: the whitelist entry comes
            // first and the netgroup ids second.
            Db.PolicyManagerRequests.UnblockDeviceViaWhitelistItem(param.Param, param.NetgroupIDs);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.ApplicationControlRuleItem> GetByParentHash(ItemPair<IDsParam, string> param)
        {
            // The pair of ids and parent hash is passed as it is.
            return Db.PolicyManagerRequests.GetApplicationRuleByParentHash(param);
        }

        public IDsParam ApplyApplicationControlSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.ApplicationControlSettings> param)
        {
            // Unlike the other apply methods, this one returns an IDsParam from the policy manager
            // requests to the caller.
            return Db.PolicyManagerRequests.ApplyApplicationControlSettings(param);
        }

        public void ApplyDeviceControlSettings(ApplySettingsByIDParam<DeviceControlSettings> param)
        {
            // Passed whole, while content and internet control below unpack NetgroupIDs and
            // PayLoad into two arguments.
            Db.PolicyManagerRequests.ApplyDeviceControlSettings(param);
        }

        public void ApplyContentControlSettings(ApplySettingsByIDParam<WebContentSettings> param)
        {
            Db.PolicyManagerRequests.ApplyContentControlSettings(param.NetgroupIDs, param.PayLoad);
        }

        public void ApplyInternetControlSettings(ApplySettingsByIDParam<InternetControlSettings> param)
        {
            Db.PolicyManagerRequests.ApplyInternetControlSettings(param.NetgroupIDs, param.PayLoad);
        }

        public void ApplyAntiSpamSettings(NetgroupIDSettingsContainer<AntiSpamSettings> param)
        {
            // Anti-spam settings arrive in a NetgroupIDSettingsContainer whose Param holds the
            // settings, not in the ApplySettingsByIDParam used for content control.
            Db.ProtectionRequests.ApplyAntiSpamSettings(param.NetgroupIDs, param.Param);
        }

        public void ApplyWebSettings(NetgroupIDSettingsContainer<WebSettingsWithAuditing> param)
        {
            Db.ProtectionRequests.ApplyWebSettings(param);
        }

        public GetAntiSpamSettingsResult GetAntiSpamSettings(GetSettingsParam param) => Db.ProtectionRequests.GetAntiSpamSettings(param);

        public void EnableAuditHttp(IDsParam machineNames)
        {
            Db.PolicyManagerRequests.EnableAuditHttp(machineNames);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetApplicationControlSettingsResult GetApplicationControlSettings(GetSettingsParam param) => Db.PolicyManagerRequests.GetApplicationControlSettings(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetDeviceControlSettingsResult GetDeviceControlSettings(GetSettingsParam param) => Db.PolicyManagerRequests.GetDeviceControlSettings(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetInternetControlSettingsResult GetInternetControlSettings(GetSettingsParam param) => Db.PolicyManagerRequests.GetInternetControlSettings(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetContentControlSettingsResult GetContentControlSettings(GetSettingsParam machineNames) => Db.PolicyManagerRequests.GetContentControlSettings(machineNames);

        /// <summary>
        /// The interface name differs from the request name: applying firewall settings is
        /// ApplyFirewallOverview on the firewall requests, and reading them is GetFirewallOverview
        /// further down.
        /// </summary>
        public void ApplyFirewallSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallSettings> items)
        {
            Db.FirewallRequests.ApplyFirewallOverview(items);
        }

        public void ActivateFirewall(IDsParam netgroupIDs)
        {
            Db.FirewallRequests.ActivateFirewall(netgroupIDs);
        }

        /// <summary>
        /// The default backup archive path for the netgroup id comes from the server requests.
        /// </summary>
        public string GetDefaultBackupArchivePath(IDParam netgroupId) => Db.ServerRequests.GetDefaultBackupArchivePath(netgroupId);

        public GetWebSettingsResult GetWebSettings(GetSettingsParam param) => Db.ProtectionRequests.GetWebSettings(param);

        public void ApplyWebWhitelistItems(ApplyWebWhitelistItemsParamWithAuditing applyWebWhitelistItems)
        {
            Db.ProtectionRequests.ApplyWebWhitelistItems(applyWebWhitelistItems);
        }

        public FileFolderResult GetClientFolders(FileFolderQueryItem query)
        {
            return Db.NodeRequests.GetClientFileFolder(query);
        }

        public FileInfoResult GetFileInfo(FileInfoQuery query) => Db.NodeRequests.GetFileInfo(query);

        public DeviceInfoResult GetDeviceInfo(DeviceInfoQuery query) => Db.NodeRequests.GetDeviceInfo(query);

        public void AddClientMessage(ItemPair<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.ClientMessageParam, IDsParam> param)
        {
            // Key holds the message parameter and Value the ids; they are passed in that order.
            Db.NodeRequests.AddClientMessage(param.Key, param.Value);
        }

        public void DeleteMessageItems(IDsParam ids)
        {
            Db.NodeRequests.DeleteMessages(ids);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.GetClientMessagesResult GetClientMessageItems(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.GetClientMessagesParam param) => Db.NodeRequests.GetClientMessageItems(param);

        /// <summary>
        /// The dashboard requests check connectivity for the listed server names and return one
        /// ServerEndpointConnectivity sequence.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ServerEndpointConnectivity> CheckConnectivity(System.Collections.Generic.List<string> serverNames) => Db.DashboardRequests.CheckConnectivity(serverNames);

        /// <summary>
        /// The bool? is passed back as returned, so null stays distinct from false.
        /// </summary>
        public bool? IsAntiSpamEnabled(IDsParam param) => Db.ExchangeRequests.IsAntiSpamEnabled(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeMobileSettingsResult GetMobileExchangeSettings(IDParam netgroupId) => Db.ExchangeRequests.GetMobileExchangeSettings(netgroupId);

        public bool IsExchangeScanJobEnabled(IDsParam netgroupIDs) => Db.ExchangeRequests.IsExchangeScanJobEnabled(netgroupIDs);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeSettingsResult GetExchangeSettings(GetSettingsParam netgroupIDs) => Db.ExchangeRequests.GetExchangeSettings(netgroupIDs);

        public void ApplyExchangeSettings(ItemPair<IDsParam, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.ExchangeSettings> machineNamesAndItem)
        {
            Db.ExchangeRequests.ApplyExchangeSettings(machineNamesAndItem.Key, machineNamesAndItem.Value);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeMailboxResult> GetExchangeMailboxes( IDsParam netgroupIds) => Db.ExchangeRequests.GetExchangeMailboxes(netgroupIds);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job.InitExchangeScanJobData GetInitExchangeScanJobData(IDParam netgroupId)
        {
            // Two separate exchange requests fill the result: the public folders for the one
            // netgroup id, and the CloseGap check. That check takes a set, so it gets the id
            // wrapped in a new IDsParam.
            return new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job.InitExchangeScanJobData
            {
                ExchangeFolders = Db.ExchangeRequests.GetExchangePublicFolders(netgroupId),
                IsCloseGapOnly = Db.ExchangeRequests.GetIsCloseGapExchangeClientsOnly(new IDsParam(netgroupId))
            };
        }

        public ItemPair<bool?, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeAntiSpamSettingsResult> GetExchangeAntiSpamSettings(GetSettingsParam param)
        {
            // Pairs two exchange requests over the same settings parameter. Key says whether
            // anti-spam is enabled across AllItems; Value holds the anti-spam settings read for
            // AllItems, with SelectedItem as the chosen one.
            return new ItemPair<bool?, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeAntiSpamSettingsResult>(
                Db.ExchangeRequests.IsAntiSpamEnabled(param.AllItems),
                Db.ExchangeRequests.GetExchangeAntiSpamSettings(param.AllItems, param.SelectedItem));
        }

        public void ApplyExchangeAntiSpamSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.AntiSpamSettings> p)
        {
            Db.ExchangeRequests.ApplyExchangeAntiSpamSettings(p);
        }

        /// <summary>
        /// The Mac package is built from the same CreateLiMaInstallScriptParam as the LiMa script,
        /// only through a different install request.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateInstallPackageResult CreateLiMaInstallScript(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateLiMaInstallScriptParam param) => Db.InstallRequests.CreateLiMaInstallScript(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateInstallPackageResult CreateMacInstallPackage(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateLiMaInstallScriptParam param) => Db.InstallRequests.CreateMacInstallPackage(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateInstallPackageResult CreateWindowsInstallPackage(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.CreateWindowsInstallPackageParam param) => Db.InstallRequests.CreateWindowsInstallPackage(param);

        public void EnableScanJobs(EnableJobParam id)
        {
            Db.JobRequests.EnableScanJobs(id);
        }

        /// <summary>
        /// Loads three job lists one after another through the job requests and returns them
        /// together. Scan and restore jobs use NetgroupIDs, and VerboseView applies only to scan
        /// and backup jobs.
        /// </summary>
        public LoadJobsResult LoadJobs(LoadJobsParam param)
        {
            var scanJobs = Db.JobRequests.GetScanJobs(param.NetgroupIDs, param.VerboseView);
            // NetgroupIdsForBackupJobs is used when set and falls back to NetgroupIDs when null.
            // For example, with it null, all three lists are read for the same ids.
            var backupJobs = Db.JobRequests.GetBackupJobDefinitions(param.NetgroupIdsForBackupJobs ?? param.NetgroupIDs, param.VerboseView);
            var restoreJobs = Db.JobRequests.GetRestoreJobItems(param.NetgroupIDs);
            return new LoadJobsResult
            {
                ScanJobs = scanJobs,
                BackupJobs = backupJobs,
                RestoreJobs = restoreJobs
            };
        }

        /// <summary>
        /// Each job kind is deleted only when its id list is not null, and an empty but non-null
        /// list still makes the request. The calls run scan, backup, restore in that order, so an
        /// exception from one leaves the later kinds untouched.
        /// </summary>
        public void DeleteJobs(JobIDsParam param)
        {
            if (param.ScanJobIDs != null)
                Db.JobRequests.DeleteScanJobs(param.ScanJobIDs);
            if (param.BackupJobIDs != null)
                Db.JobRequests.DeleteBackupJobDefinitions(param.BackupJobIDs);
            if (param.RestoreJobIDs != null)
                Db.JobRequests.DeleteRestoreJobItem(param.RestoreJobIDs);
        }

        /// <summary>
        /// Same pattern as DeleteJobs: a null list skips its kind, and the order is scan, backup,
        /// restore.
        /// </summary>
        public void AbortJobs(JobIDsParam param)
        {
            if (param.ScanJobIDs != null)
                Db.JobRequests.AbortScanJobs(param.ScanJobIDs);
            if (param.BackupJobIDs != null)
                Db.JobRequests.AbortBackupJob(param.BackupJobIDs);
            if (param.RestoreJobIDs != null)
                Db.JobRequests.AbortRestoreJob(param.RestoreJobIDs);
        }

        /// <summary>
        /// Backup restarts are split in two. Differential ids go with false and full ids with true
        /// as the second argument of RestartBackupJob, so a job listed in both lists is restarted
        /// twice.
        /// </summary>
        public void RestartJobs(RestartJobsParam param)
        {
            if (param.ScanJobIDs != null)
                Db.JobRequests.RestartScanJobs(param.ScanJobIDs);
            if (param.DiffBackupJobIDs != null)
                Db.JobRequests.RestartBackupJob(param.DiffBackupJobIDs, false);
            if (param.FullBackupJobIDs != null)
                Db.JobRequests.RestartBackupJob(param.FullBackupJobIDs, true);
            if (param.RestoreJobIDs != null)
                Db.JobRequests.RestartRestoreJob(param.RestoreJobIDs);
        }

        public void AddScanJobs(AddScanJobsParam param)
        {
            Db.JobRequests.AddScanJobs(param);
        }

        public void DeleteScanJobLogs(IDsParam logIDs)
        {
            Db.JobRequests.DeleteScanJobLogs(logIDs);
        }

        public System.Collections.Generic.List<ScanJobLogItem> GetScanJobLogs(IDParam jobID) => Db.JobRequests.GetScanJobLogs(jobID);

        /// <summary>
        /// The report actions map to job requests under other names. Deleting files, moving to and
        /// from quarantine, curing, and curing with a move back from quarantine each take the ids
        /// and return nothing.
        /// </summary>
        public void ReportActionDeleteFiles(IDsParam param)
        {
            Db.JobRequests.DeleteFiles(param);
        }

        public void ReportActionMoveToQuarantine(IDsParam param)
        {
            Db.JobRequests.MoveToQuarantine(param);
        }

        public void ReportActionMoveFromQuarantine(IDsParam param)
        {
            Db.JobRequests.MoveBackFromQuarantine(param);
        }

        public void ReportActionCureVirus(IDsParam netgroupIDs)
        {
            Db.JobRequests.CureVirus(netgroupIDs);
        }

        public void ReportActionCureVirusMoveFromQuarantine(IDsParam netgroupIDs)
        {
            Db.JobRequests.CureAndMoveBackFromQuarantine(netgroupIDs);
        }

        public void UpdateScanJobById(JobItem job)
        {
            Db.JobRequests.UpdateScanJob(job);
        }

        /// <summary>
        /// Postfix and Squid settings are read with a GetSettingsParam and applied with an
        /// ApplySettingsByIDParam, all through the Linux requests.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetPostfixAntiSpamSettingsResult GetPostfixAntiSpamSettings( GetSettingsParam netgroupIDs) => Db.LinuxRequests.GetPostfixAntiSpamSettings(netgroupIDs);

        public void ApplyPostfixAntiSpamSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.PostfixAntiSpamSettings> param)
        {
            Db.LinuxRequests.ApplyPostfixAntiSpamSettings(param);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetPostfixCommonSettingsResult GetPostfixCommonSettings( GetSettingsParam netgroupIDs) => Db.LinuxRequests.GetPostfixCommonSettings(netgroupIDs);

        public void ApplyPostfixCommonSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.PostfixCommonSettings> param)
        {
            Db.LinuxRequests.ApplyPostfixCommonSettings(param);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetSquidSettingsResult GetSquidSettings( GetSettingsParam netgroupIDs) => Db.LinuxRequests.GetSquidSettings(netgroupIDs);

        public void ApplySquidSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.SquidSettings> param)
        {
            Db.LinuxRequests.ApplySquidSettings(param);
        }

        /// <summary>
        /// Account logins are read for a list of server names; AddAccountLogin returns a list of
        /// longs from the server requests.
        /// </summary>
        public System.Collections.Generic.List<AccountLoginItem> GetAccountLoginItems(System.Collections.Generic.List<string> serverName) => Db.ServerRequests.GetAccountLoginItems(serverName);

        public System.Collections.Generic.List<long> AddAccountLogin(System.Collections.Generic.List<AccountLoginItem> item) => Db.ServerRequests.AddAccountLogin(item);

        public void UpdateAccountLoginById(AccountLoginItem item)
        {
            Db.ServerRequests.UpdateAccountLoginById(item);
        }

        public void UpdateAccountLoginPassword(AccountLoginItem item)
        {
            Db.ServerRequests.UpdateAccountLoginPassword(item);
        }

        /// <summary>
        /// The dictionary maps each server name to the ids to delete on it, so one call can cover
        /// several servers.
        /// </summary>
        public void DeleteAccountLogin( System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<long>> item)
        {
            Db.ServerRequests.DeleteAccountLogin(item);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.NetgroupMmsItem> GetAssignedClients( IDParam param) => Db.NodeRequests.GetAssignedClients(param);

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.NetgroupMmsItem> GetClientServerMapping(string serverName) => Db.NodeRequests.GetClientServerMapping(serverName);

        /// <summary>
        /// Server overview rows are read by ids through the server requests.
        /// </summary>
        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ServerItem> GetServerOverviewData(IDsParam param)
        {
            return Db.ServerRequests.GetServerOverviewItems(param);
        }

        public void SyncSubnetServer(NamesParam names)
        {
            Db.NodeRequests.SyncSubnetServer(names);
        }

        /// <summary>
        /// Deleting a server goes through the node requests, not the server requests.
        /// </summary>
        public void DeleteServer(IDsParam id)
        {
            Db.NodeRequests.DeleteServer(id);
        }

        public void AllowSubnetAutoUpdate(IDsParam ids)
        {
            Db.NodeRequests.AllowSubnetAutoUpdate(ids);
        }

        /// <summary>
        /// The GetNodesParam is forwarded as it is; GetClientSetupAgentData builds one of these to
        /// list computers.
        /// </summary>
        public System.Collections.Generic.List<ClientTreeItem> GetNodes(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetNodesParam parentId)
        {
            return Db.NodeRequests.GetNodes(parentId);
        }

        public bool CanBeMovedToOtherTenant(IDsParam param) => Db.NodeRequests.CanBeMovedToOtherTenant(param);

        /// <summary>
        /// Only the ids and the comment text reach SetComment.
        /// </summary>
        public void UpdateComment( Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.UpdateCommentParam param)
        {
            Db.NodeRequests.SetComment(param.NetgroupIDs, param.Comment);
        }

        public System.Collections.Generic.List<ItemPair<string, int>> ActivateClients( CollectionItemPair<string, IDParam> machineNamesAndNetgroupId)
        {
            // The server name and netgroup id come from the pair's Item, and the machine names
            // from its Collection. Each returned pair links a string to an int as the node
            // requests report them.
            return Db.NodeRequests.ActivateClients(machineNamesAndNetgroupId.Item.ServerName, machineNamesAndNetgroupId.Collection, machineNamesAndNetgroupId.Item.ID);
        }

        public int AddGroup(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AddGroupParam nameAndParentId)
        {
            // The server name and parent id both come from ParentID; they go with the group name
            // and the AssignParentSettings flag, and the int from AddGroup is returned.
            return Db.NodeRequests.AddGroup(nameAndParentId.ParentID.ServerName, nameAndParentId.Name, nameAndParentId.ParentID.ID, nameAndParentId.AssignParentSettings);
        }

        public void RenameGroup(ItemPair<IDParam, string> idAndName)
        {
            // Renaming maps to UpdateMachineName, with the id from Key and the new name from
            // Value.
            Db.NodeRequests.UpdateMachineName(idAndName.Key, idAndName.Value);
        }

        public void UnbindNetgroupActiveDirectory(IDParam id)
        {
            // The IDParam is split into server name and id.
            Db.NodeRequests.UnbindActiveDirectory(id.ServerName, id.ID);
        }

        public NetgroupAdItem GetSelectADDialogData(IDParam id)
        {
            return Db.NodeRequests.GetActiveDirectorySettings(id);
        }

        public void AssignSubnetMms(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.UpdateNetgroupSubnetMmsParam param)
        {
            Db.NodeRequests.AssignSubnetMms(param.NetgroupIDs, param.ServerNetgroupID);
        }

        public void MoveClient(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.MoveClientParam param)
        {
            // Both preserve flags are forwarded, leaving it to the node requests whether client
            // jobs and exclusions are kept for the moved clients.
            Db.NodeRequests.MoveClient(param.NetgroupIDs, param.TargetNetgroupID, param.PreserveClientJobs, param.PreserveClientExclusions);
        }

        public void MoveGroup(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.MoveGroupParam param)
        {
            Db.NodeRequests.MoveGroup(param.ServerName, param.SourceNetgroupId, param.TargetNetgroupId);
        }

        public int GetChildrenCountByNetgroupId(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetChildrenCountByNetgroupIdParam param)
        {
            // The ids sit in a property named param on the parameter object; the node types narrow
            // which children are counted.
            return Db.NodeRequests.GetChildrenCountByNetgroupId(param.param, param.NetgroupTypes);
        }

        public int GetChildrenCountByTenantId(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetChildrenCountByTenantIdParam param)
        {
            return Db.NodeRequests.GetChildrenCountByTenantId(param.ServerNames, param.TenantIds, param.NetgroupTypes);
        }

        public void ApplyRuleSetChanges(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.RuleSetsViewApplyParam param)
        {
            Db.FirewallRequests.ApplyRuleSetChanges(param);
        }

        public void AddFirewallPolicy(System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AddFirewallPolicyParam> param)
        {
            Db.FirewallRequests.AddFirewallPolicies(param);
        }

        public void EnableApplication(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.EnableApplicationParam> param)
        {
            Db.PolicyManagerRequests.EnableApplication(param);
        }

        public void InsertGlobalContentControlListEntry(AddContentCtrlWhiteBlacklistItemParam param)
        {
            Db.PolicyManagerRequests.AddContentCtrlWhiteBlacklistItems(param);
        }

        public void RemoveUrlFromContentBlacklist(DeleteUrlFromContentBlacklistParam param)
        {
            Db.PolicyManagerRequests.RemoveUrlFromContentBlacklist(param);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallOverviewData GetFirewallSettings(GetSettingsParam param)
        {
            return Db.FirewallRequests.GetFirewallOverview(param);
        }

        public void InsertBehaviourWhitelistItem(InsertBehaviourWhitelistItemParam param)
        {
            Db.ProtectionRequests.InsertBbWhitelistItem(param);
        }

        public void InsertBeastWhitelistItem(InsertBeastWhitelistItemParam param)
        {
            Db.ProtectionRequests.InsertBeastWhiteListItem(param);
        }

        /// <summary>
        /// Rule sets are added, deleted and read by profile id on the firewall requests;
        /// SerializeFirewallRuleSet and DeserializeFirewallRuleSet below handle rule set files.
        /// </summary>
        public void AddFirewallRuleSet(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.AddFirewallRuleSetData ruleSetData)
        {
            Db.FirewallRequests.AddFirewallRuleSet(ruleSetData);
        }

        /// <summary>
        /// Returns the bool from the firewall requests for the profile id.
        /// </summary>
        public bool DeleteFirewallRuleSet(IDParam profileId) => Db.FirewallRequests.DeleteFirewallRuleSet(profileId);

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet> GetFirewallRuleSets(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.GetFirewallRulesetParam param) => Db.FirewallRequests.GetFirewallRuleSets(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet GetFirewallRuleSet(IDParam profileID) => Db.FirewallRequests.GetFirewallRuleSet(profileID);

        public System.Collections.Generic.List<WebWhitelistItem> GetWebWhitelistItems(System.Collections.Generic.List<CollectionItemPair<long?, string>> tenantIds) => Db.ProtectionRequests.GetWebWhitelistItems(tenantIds);

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRule> GetFirewallRules(IDParam profileId) => Db.FirewallRequests.GetFirewallRules(profileId);

        public void AddToAntiRansomwareWhitelist(IDsParam ids)
        {
            Db.ProtectionRequests.AddToAntiRansomwareWhitelist(ids);
        }

        public void AddToExploitWhitelist(IDsParam ids)
        {
            Db.ProtectionRequests.AddToExploitWhitelist(ids);
        }

        /// <summary>
        /// Server logs come back as a paged result from the log requests.
        /// </summary>
        public PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ServerLogItem> GetLogs(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.GetLogsParam param)
        {
            return Db.LogRequests.GetLogItems(param);
        }

        /// <summary>
        /// Keyboard blocking is a job request keyed by report ids.
        /// </summary>
        public void BlockKeyboard(IDsParam reportIDs)
        {
            Db.JobRequests.BlockKeyboards(reportIDs);
        }

        public void AddToAntiSpamBlackWhitelist(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.AddToAntiSpamBlackWhitelistParam param)
        {
            Db.ProtectionRequests.AddToAntiSpamBlackWhitelist(param);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem> LoadReportChildren(IDParam reportId)
        {
            // The single report id is wrapped in an IDsParam because LoadChildren takes a set.
            return Db.LogRequests.LoadChildren(new IDsParam(reportId));
        }

        public System.Collections.Generic.List<InfectionInfo> GetToplistInfectedClients(StatisticParam param)
        {
            // Infected clients come from the dashboard requests, while virus names and senders
            // come from the statistics requests. Only the first two pass param.Count;
            // GetToplistSenders leaves it out.
            return Db.DashboardRequests.GetToplistInfectedClients(param.NetgroupIDs, param.DateFrom, param.DateTo, param.Count);
        }

        public System.Collections.Generic.List<ItemPair<string, int>> GetToplistVirusNames(StatisticParam param)
        {
            return Db.StatisticsRequests.GetToplistVirusNames(param.NetgroupIDs, param.DateFrom, param.DateTo, param.Count);
        }

        public System.Collections.Generic.Dictionary<Sender, int> GetToplistSenders(StatisticParam param)
        {
            return Db.StatisticsRequests.GetToplistSenders(param.NetgroupIDs, param.DateFrom, param.DateTo);
        }

        public PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem> GetReportItems(NetgroupIDSettingsContainer<GetReportItemsParam> param)
        {
            // GetReportItems is overloaded on the log requests. With ids and a query parameter it
            // returns a paged result; with plain ids, as in GetReportItemsById below, it returns a
            // list.
            return Db.LogRequests.GetReportItems(param.NetgroupIDs, param.Param);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem> GetReportItemsById(IDsParam param)
        {
            return Db.LogRequests.GetReportItems(param);
        }

        public void SetReportsAsRead(ItemPair<IDsParam, bool> idsAndRead)
        {
            // Key holds the ids and Value the flag passed as MarkReportAsRead's second argument;
            // SetLogsAsRead below uses the same shape.
            Db.LogRequests.MarkReportAsRead(idsAndRead.Key, idsAndRead.Value);
        }

        public void SetLogsAsRead(ItemPair<IDsParam, bool> idsAndRead)
        {
            Db.LogRequests.MarkLogAsRead(idsAndRead.Key, idsAndRead.Value);
        }

        /// <summary>
        /// Quarantine files are removed from two places, each only when its list is set. First
        /// through client jobs for ReportIDsForDeleteQuarFileFromClientJobs, then from the server
        /// for QuarFilesToDeleteFromServer.
        /// </summary>
        public void DeleteQuarantaineFile(DeleteReportsParam param)
        {
            if (param.ReportIDsForDeleteQuarFileFromClientJobs != null)
                Db.JobRequests.DeleteFileFromQuarantine(param.ReportIDsForDeleteQuarFileFromClientJobs);
            if (param.QuarFilesToDeleteFromServer != null)
                Db.ProtectionRequests.DeleteQuarantineFile(param.QuarFilesToDeleteFromServer);
        }

        /// <summary>
        /// The order is fixed. Quarantine files are handled first, before any report is deleted.
        /// Then ReportIDsToMarkAsDeleted get the state Deleted, and only after that are the reports
        /// in IDs deleted.
        /// </summary>
        public void DeleteReports(DeleteReportsParam param)
        {
            DeleteQuarantaineFile(param);
            if (param.ReportIDsToMarkAsDeleted != null)
                Db.LogRequests.SetState(param.ReportIDsToMarkAsDeleted, State.Deleted);
            Db.LogRequests.DeleteReports(param.IDs);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ExportReportItem> ExportReportItems(IDsParam param) => Db.LogRequests.ExportReportItems(param);

        public void AddTestAlert(AddTestAlertParam param)
        {
            Db.DashboardRequests.AddTestAlert(param);
        }

        public void EditComments(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EditCommentsParam param)
        {
            Db.LogRequests.EditComments(param);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.CommentItem> GetCommentHistory(IDParam reportId) => Db.LogRequests.GetCommentHistory(reportId);

        /// <summary>
        /// The quarantine file is returned as the string the quarantine requests give.
        /// </summary>
        public string DownloadQuarantineFile(IDParam param) => Db.QuarantineRequests.DownloadQuarantineFile(param);

        public void DeleteReportHistoryItems(IDsParam p)
        {
            Db.ReportManagerRequests.DeleteReportHistory(p);
        }

        public void ExecuteReportNow(IDsParam param)
        {
            // Running a report now maps to CreateReport for the given definition ids.
            Db.ReportManagerRequests.CreateReport(param);
        }

        public string GetExecutedReport(IDParam param) => Db.ReportManagerRequests.GetExecutedReport(param);

        public System.Collections.Generic.List<ReportHistoryItem> GetReportHistory(IDParam param) => Db.ReportManagerRequests.GetReportHistory(param);

        public bool UpdateReportDefinition(UpdateReportDefinitionParam report)
        {
            // The request itself returns nothing; true is returned whenever it finishes without
            // throwing.
            Db.ReportManagerRequests.UpdateReportDefinition(report);
            return true;
        }

        public void UpdateReportDefinitionByStartupWizard(UpdateReportDefinitionByGuid definition)
        {
            Db.ReportManagerRequests.UpdateReportDefinitionByStartupWizard(definition);
        }

        /// <summary>
        /// DeleteMailGroups passes back the list of IDParam the server requests return.
        /// </summary>
        public System.Collections.Generic.List<IDParam> DeleteMailGroups(IDsParam items) => Db.ServerRequests.DeleteMailGroups(items);

        public void AddMailGroups(AddMailGroupItemsParam items)
        {
            Db.ServerRequests.AddMailGroups(items);
        }

        public GetReportDefinitionResult GetReportDefinition(GetReportDefinitionParam id)
        {
            // Reads the definition in the requested language. Its mail groups and available
            // languages are then filled from the definition's own server, given as a one-element
            // list because both requests take several servers. The result object from the report
            // manager is changed in place before it is returned.
            var result = Db.ReportManagerRequests.GetReportDefinition(id.ID, id.Language);
            var serverNames = new System.Collections.Generic.List<string> { id.ID.ServerName };
            result.AvailableMailGroups = Db.ServerRequests.GetMailGroups(serverNames);
            result.AvailableLanguages = Db.ReportManagerRequests.GetAvailableReportLanguageCodes(serverNames);
            return result;
        }

        public System.Collections.Generic.List<ReportModuleInfo> GetReportModuleInfos(GetReportModuleInfosParam p) => Db.ReportManagerRequests.GetReportModuleInfos(p);

        public string GetReportDefinitionPreview(GetReportDefinitionPreviewParam report)
        {
            return Db.ReportManagerRequests.GetReportDefinitionPreview(report.ReportDefinition, report.ServerNames);
        }

        /// <summary>
        /// The bool comes from the request here, unlike the fixed true of UpdateReportDefinition.
        /// </summary>
        public bool AddReportDefinition(AddReportDefinitionParam report) => Db.ReportManagerRequests.AddReportDefinition(report);

        public PagedDataResult<ReportDefinition> GetReportDefinitions(GetReportDefinitionsParam p) => Db.ReportManagerRequests.GetReportDefinitions(p);

        public void DeleteReportDefinition(IDsParam p)
        {
            Db.ReportManagerRequests.DeleteReportDefinition(p);
        }

        public System.Collections.Generic.List<MailGroupItem> GetMailGroupItems(System.Collections.Generic.List<string> serverNames)
        {
            return Db.ServerRequests.GetMailGroups(serverNames);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetMailOptionsResult GetMailOptions(System.Collections.Generic.List<string> serverNames)
        {
            // Mail groups and mail server settings are two requests over the same server list.
            return new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetMailOptionsResult
            {
                MailGroups = Db.ServerRequests.GetMailGroups(serverNames),
                MailServerSettings = Db.ServerRequests.GetMailOptions(serverNames)
            };
        }

        public void SetMailOptions(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMailOptionsParam param)
        {
            // Mail server settings are always written; mail groups only when the parameter carries
            // them, so a null MailGroups makes no group request.
            Db.ServerRequests.SetMailOptions(param.MailServerSettings, param.ServerNames);
            if (param.MailGroups != null)
                Db.ServerRequests.SetMailGroups(param.MailGroups, param.ServerNames);
        }

        public void CloneReportDefinitions(IDsParam param)
        {
            Db.ReportManagerRequests.CloneReportDefinitions(param);
        }

        public string GetRestoreJobSummary(IDParam id) => Db.JobRequests.GetRestoreJobSummary(id);

        public void EnableRestoreJobs(EnableJobParam jobs)
        {
            Db.JobRequests.EnableRestoreJob(jobs);
        }

        /// <summary>
        /// AddRestoreJob returns the restore job items for the pair of id and AddRestoreJobParam.
        /// </summary>
        public System.Collections.Generic.List<RestoreJobItem> AddRestoreJob(ItemPair<IDParam, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job.AddRestoreJobParam> param) => Db.JobRequests.AddRestoreJob(param);

        public void UpdateRestoreJobsById(System.Collections.Generic.List<RestoreJobItem> jobs)
        {
            Db.JobRequests.UpdateRestoreJobById(jobs);
        }

        public string GetServerStatusLogFile(string serverName) => Db.LogRequests.GetServerStatusLogFile(serverName);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetServerStateResult GetServerState(ItemPair<string, bool> param)
        {
            // Only the server name in Key reaches the legacy request; the bool in Value is not
            // passed.
            return Db.LegacyRequests.GetServerState(param.Key);
        }

        public void ApplyApplicationFilesUpdateSettings( ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ApplicationFilesUpdateSettingsItem> settings)
        {
            Db.UpdateRequests.ApplyApplicationFilesUpdateSettings(settings);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ApplicationFilesUpdateSettingsItem GetApplicationFilesUpdateSettings(System.Collections.Generic.List<string> serverNames) => Db.UpdateRequests.GetApplicationFilesUpdateSettings(serverNames);

        public void SetMoveClientSettings(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMoveClientSettingsParam param)
        {
            // Setting and moving now share one parameter type. Both wrap server name and settings
            // into an ItemPair; this one goes to SetAutoMoveClientSettings, the next to
            // PerformClientMoveNow.
            Db.NodeRequests.SetAutoMoveClientSettings(new ItemPair<string, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.MoveClientSettings>(param.ServerName, param.Settings));
        }

        public void MoveClientsByRules(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMoveClientSettingsParam param)
        {
            Db.NodeRequests.PerformClientMoveNow(new ItemPair<string, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.MoveClientSettings>(param.ServerName, param.Settings));
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.MoveClientSettings GetMoveClientSettings(string serverName) => Db.NodeRequests.GetMoveClientSettings(serverName);

        public bool CheckPathForArchive(ItemPair<string, string> path) => Db.ServerRequests.CheckPathForArchive(path);

        public void UpdateAuthorization(UpdateAuthorizationParam param)
        {
            Db.NodeRequests.UpdateAuthorization(param.NetgroupIDs, param.Authorize);
        }

        /// <summary>
        /// Source migration goes through the update requests with the ids as given.
        /// </summary>
        public void MigrateSources(IDsParam sources)
        {
            Db.UpdateRequests.MigrateSources(sources);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetNewReportDefinitionDataResult GetNewReportDefinitionData( System.Collections.Generic.List<string> serverNames)
        {
            // The new definition dialog gets mail groups and languages from the same two requests
            // GetReportDefinition uses.
            return new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetNewReportDefinitionDataResult
            {
                MailGroupItems = Db.ServerRequests.GetMailGroups(serverNames),
                AvailableLanguages = Db.ReportManagerRequests.GetAvailableReportLanguageCodes(serverNames)
            };
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetClientSearchStateResult GetSearchClientData( Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetClientSearchStateParam p)
        {
            return Db.NodeRequests.GetClientSearchData(p);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SearchClientsResult StartClientSearch( Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SearchClientsParam p) => Db.NodeRequests.StartClientSearch(p);

        /// <summary>
        /// A rule set file is the rule set as XML; it is written and read here, no server takes part.
        /// </summary>
        public byte[] SerializeFirewallRuleSet(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet obj)
        {
            // A new XmlSerializer for the rule set type is created on each call, and the bytes are
            // the whole serialized document.
            using (var stream = new System.IO.MemoryStream())
            {
                new System.Xml.Serialization.XmlSerializer(typeof(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet)).Serialize(stream, obj);
                // ToArray copies the stream's entire contents whatever its position, so the
                // returned array is independent of the disposed stream.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Data that is no rule set gives null, which the import reports as an import error.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet DeserializeFirewallRuleSet(byte[] obj)
        {
            // XmlSerializer reports malformed or mismatched XML as InvalidOperationException,
            // which is the only exception turned into null. A null array still throws from the
            // MemoryStream constructor.
            try
            {
                using (var stream = new System.IO.MemoryStream(obj))
                {
                    return (Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet)
                        new System.Xml.Serialization.XmlSerializer(typeof(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet)).Deserialize(stream);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetLicenseInfoLinkParamsResult GetLicenseInfoLinkParams(string serverName)
        {
            // Only Licenses is filled, from the used licenses of the one server.
            return new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetLicenseInfoLinkParamsResult
            {
                Licenses = Db.ServerRequests.GetUsedLicenses(serverName)
            };
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.LicenseResult GetLicenseInfoForTenant(string serverName) => Db.ServerRequests.GetLicenseInfoForTenant(serverName);

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.LanguageCode> GetAvailableReportLanguageCodes(System.Collections.Generic.List<string> serverName) => Db.ReportManagerRequests.GetAvailableReportLanguageCodes(serverName);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.InstallConfigInfoItem GetInstallConfigInfo(IDParam netgroupId) => Db.InstallRequests.GetInstallConfigInfo(netgroupId);

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.InstallInfoItem> GetInstallInfo(System.Collections.Generic.List<string> param) => Db.InstallRequests.GetInstallInfo(param);

        public void RemoteInstall(RemoteInstallParam itemAndFirewall)
        {
            // The remote install parameter carries the item and firewall data in one object,
            // passed whole.
            Db.InstallRequests.RemoteInstall(itemAndFirewall);
        }

        public string GetInstallLog(IDParam param) => Db.InstallRequests.GetInstallLog(param);

        /// <summary>
        /// The Linux client remote install log is read through the legacy requests, not the install
        /// requests that serve GetInstallLog.
        /// </summary>
        public string GetRemoteInstallLinuxClientLog(string serverName) => Db.LegacyRequests.GetRemoteInstallLinuxClientLog(serverName);

        public void DeleteInstallInfo(IDsParam ids)
        {
            Db.InstallRequests.DeleteInstallInfo(ids);
        }

        public void DeleteInstallPackages( System.Collections.Generic.List<InstallPackage> param)
        {
            Db.InstallRequests.DeleteInstallPackages(param);
        }

        public void DeleteServerLogsByIDs(IDsParam ids)
        {
            Db.LogRequests.DeleteServerLogsByIDs(ids);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ServerLogItem> ExportServerLogItems( Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ExportServerLogParam param) => Db.LogRequests.ExportServerLogItems(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.SignatureFilesUpdateSettingsItem GetSignatureUpdateSettings(System.Collections.Generic.List<string> serverNames) => Db.UpdateRequests.GetSignatureUpdateSettings(serverNames);

        public void ApplySignatureUpdateSettings( ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.SignatureFilesUpdateSettingsItem> param)
        {
            Db.UpdateRequests.ApplySignatureUpdateSettings(param);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.UpdateServerSettings GetUpdateServerSettings(ServerSettingsContainer<bool> param) => Db.UpdateRequests.GetUpdateServerSettings(param);

        public void SetEngineRollbackSettings(ItemPair<string, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.RollbackSettings> param)
        {
            // Key is the server name and Value the rollback settings.
            Db.UpdateRequests.SetEngineRollbackSettings(param.Key, param.Value);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.RollbackSettings GetRollbackSettings(string serverName)
        {
            // Read back for one server through GetEngineRollbackSettings.
            return Db.UpdateRequests.GetEngineRollbackSettings(serverName);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetServerAlertSettingsViewDataResult GetServerAlertSettingsViewData(System.Collections.Generic.List<string> p)
        {
            // Three requests over the same server list fill the alert view: mail groups, tenants
            // and mail server settings.
            return new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetServerAlertSettingsViewDataResult
            {
                MailGroups = Db.ServerRequests.GetMailGroups(p),
                Tenants = Db.TenantRequests.ReadTenants(p),
                MailServerSettings = Db.ServerRequests.GetMailOptions(p)
            };
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ClientSetupAgentData GetClientSetupAgentData(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetClientSetupAgentDataParam p)
        {
            // Gathers the setup agent dialog data from four requests over p.ServerNames: three
            // kinds of update settings and the node list. The update server settings are read with
            // a ServerSettingsContainer<bool> in which only ServerNames is set.
            return new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ClientSetupAgentData
            {
                VirusUpdateItem = Db.UpdateRequests.GetSignatureUpdateSettings(p.ServerNames),
                ProgramUpdateItem = Db.UpdateRequests.GetApplicationFilesUpdateSettings(p.ServerNames),
                UpdateAuthItem = Db.UpdateRequests.GetUpdateServerSettings(new ServerSettingsContainer<bool> { ServerNames = p.ServerNames }),
                // The computers that the servers know in the network, as the install dialogs list them.
                Clients = Db.NodeRequests.GetNodes(new Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetNodesParam
                {
                    ServerNames = p.ServerNames,
                    IncludeActiveDirectory = true,
                    NodeTypes = new System.Collections.Generic.List<TabNetgroup.NetgroupType> { TabNetgroup.NetgroupType.COMPUTER }
                })
            };
        }

        public void SetClientSetupAgentData(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ClientSetupAgentParam item)
        {
            // Writes the dialog's three update settings to its one server, given as a one-element
            // list: signature settings, then program settings, then update server settings. The
            // first two go in ServerSettingsContainers; the third takes settings and server list
            // as separate arguments. An exception stops the later writes after the earlier
            // requests have already been made.
            var serverNames = new System.Collections.Generic.List<string> { item.ServerName };
            Db.UpdateRequests.ApplySignatureUpdateSettings(new ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.SignatureFilesUpdateSettingsItem> { ServerNames = serverNames, Param = item.VirusUpdateItem });
            Db.UpdateRequests.ApplyApplicationFilesUpdateSettings(new ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ApplicationFilesUpdateSettingsItem> { ServerNames = serverNames, Param = item.ProgramUpdateItem });
            Db.UpdateRequests.ApplyUpdateServerSettings(item.UpdateAuthItem, serverNames);
        }

        public void SetServerAlertSettingsViewData( Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetServerAlertSettingsViewDataParam item)
        {
            // Mail options and mail groups are both written unconditionally here, unlike
            // SetMailOptions, which skips null groups.
            Db.ServerRequests.SetMailOptions(item.MailServerSettings, item.ServerNames);
            Db.ServerRequests.SetMailGroups(item.MailGroupItems, item.ServerNames);
            // The test alert goes out once the settings it is sent with are stored.
            if (item.PerformTestAlert)
                Db.DashboardRequests.AddTestAlert(new AddTestAlertParam { ServerNames = item.ServerNames });
        }

        public string GetBackupPassword(string serverName) => Db.ServerRequests.GetBackupPassword(serverName);

        public System.DateTime GetLastMmsSignatureUpdateTime(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.GetLastMmsSignatureUpdateTimeParam p)
        {
            // Only the server name from the parameter is used.
            return Db.UpdateRequests.GetLastSignatureUpdateTime(p.ServerName);
        }

        public void DoInternetUpdate(DoInternetUpdateParam param)
        {
            Db.UpdateRequests.DoInternetUpdate(param);
        }

        public System.Collections.Generic.List<ReportStatisticItem> GetReportStatistic( Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.GetReportStatisticParam param)
        {
            // The report statistic is the report status over the date range, read from the
            // dashboard requests.
            return Db.DashboardRequests.GetReportsStatus(param.NetgroupIDs, param.DateFrom, param.DateTo);
        }

        /// <summary>
        /// Tenants are created, read, updated and deleted through the tenant requests; CreateTenant
        /// and UpdateTenant return the TenantItem the request gives back.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem CreateTenant(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.CreateTenantParam param) => Db.TenantRequests.CreateTenant(param);

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> ReadTenants(System.Collections.Generic.List<string> serverNames) => Db.TenantRequests.ReadTenants(serverNames);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem UpdateTenant(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem tenant) => Db.TenantRequests.UpdateTenant(tenant);

        public void DeleteTenants( System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem > tenants)
        {
            Db.TenantRequests.DeleteTenants(tenants);
        }

        public string GenerateTenantIdentifier(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.GenerateTenantIdentifierParam param) => Db.TenantRequests.GenerateTenantIdentifier(param);

        public bool IsTenantIdentifierAvailable(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.IsIdentifierAvailableParam param) => Db.TenantRequests.IsTenantIdentifierAvailable(param);

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> ReadTenantsByIdentifier(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.ReadTenantsByIdentifierParam param)
        {
            // The interface name is plural and the request name singular; both return a list.
            return Db.TenantRequests.ReadTenantByIdentifier(param);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> ReadTenantsByLoginName(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.ReadTenantsByLoginParam param) => Db.TenantRequests.ReadTenantsByLoginName(param);

        public void UnblockWebContentCategory(UnblockWebContentParam param)
        {
            Db.PolicyManagerRequests.UnblockWebContentCategories(param);
        }

        public System.Collections.Generic.List<WebContentCategoryItem> GetWebContentCategories( System.Collections.Generic.List<string> servers) => Db.PolicyManagerRequests.GetWebContentCategories(servers);

        public string GetLocalIP(string serverName)
        {
            return Db.ServerRequests.GetLocalIp(serverName);
        }

        public bool Import(ImportParam param) => Db.LegacyRequests.Import(param);

        public byte[] Export(ExportParam param) => Db.LegacyRequests.Export(param);

        public System.Collections.Generic.List<LicenseInfo> GetLicenseCount( Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ItemPair<System.Collections.Generic.List<string>, int > p)
        {
            // Only the server list in Key is passed; the int in Value is not used.
            return Db.ServerRequests.GetLicenses(p.Key);
        }

        public System.Collections.Generic.List<CommonServerSettings> AddLogins(AddLoginsParam data)
        {
            // The master admin flag is set on the ServiceManager before any login is stored, so it
            // is already in place when the logins are added and the settings are read.
            Db.Service.IsMasterAdmin = data.IsMasterAdmin;
            Db.AddLogins(data.Logins);
            // Select is deferred, so the server names are read from data.Logins only when
            // GetServerSettings enumerates them. The settings come back in the requested language,
            // one CommonServerSettings list for all servers.
            return Db.ServerRequests.GetServerSettings(data.Logins.Select(l => l.Server), data.Language);
        }

        public void Logout()
        {
            // Logout closes the whole RequestManager, not one server: every login, channel and
            // recorded page size is dropped.
            Db.Close();
        }

        public void RemoveLogin( string server)
        {
            // Goes through RequestManager.RemoveLogin, so the server's page size is dropped along
            // with its login.
            Db.RemoveLogin(server);
        }

        public void ApplyUpdateServerSettings( ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.UpdateServerSettings > param)
        {
            // The settings come first and the server list second, the reverse of
            // SetStepwiseUpdateSettings below.
            Db.UpdateRequests.ApplyUpdateServerSettings(param.Param, param.ServerNames);
        }

        public void ApplyStepwiseUpdateSettings(ServerSettingsContainer<StepwiseUpdateSettingsItem> param)
        {
            Db.UpdateRequests.SetStepwiseUpdateSettings(param.ServerNames, param.Param);
        }

        public StepwiseUpdateSettingsItem GetStepwiseUpdateSettings(System.Collections.Generic.List<string> serverNames) => Db.UpdateRequests.GetStepwiseUpdateSettings(serverNames);

        public void ApplyBackupServerSettings(ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerBackupSettingsItem> param)
        {
            // SetBackupSettings takes the server names first and the settings second.
            Db.ServerRequests.SetBackupSettings(param.ServerNames, param.Param);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerBackupSettingsItem GetBackupServerSettings(System.Collections.Generic.List<string> serverNames)
        {
            return Db.ServerRequests.GetBackupSettings(serverNames);
        }

        public void ApplySyncSettings(NetgroupIDSettingsContainer <Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SyncSettings> param)
        {
            // Sets sync settings one id at a time: each IDsParam element gives a server name and
            // its ids, and every id gets its own IDParam and request with the same settings. For
            // example, server A with ids 1 and 2 and server B with id 7 make three requests. An
            // exception stops the loop, and the earlier ids have already been set.
            foreach (var elem in param.NetgroupIDs)
                foreach (var id in elem.IDs)
                    Db.ServerRequests.SetSyncSettings(new IDParam(elem.ServerName, id), param.Param);
        }

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SyncSettings GetSyncSettings(IDParam idParam) => Db.ServerRequests.GetSyncSettings(idParam);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerSettingsCleanUpItem GetCleanUpSettings(System.Collections.Generic.List<string> serverNames) => Db.ServerRequests.GetCleanUpSettings(serverNames);

        public void ApplyCleanUpSettings( ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerSettingsCleanUpItem> param)
        {
            Db.ServerRequests.SetCleanUpSettings(param.ServerNames, param.Param);
        }

        public System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.InstallPackage> GetInstallPackages( Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.GetInstallPackagesParam param) => Db.InstallRequests.GetInstallPackages(param);

        /// <summary>
        /// Notification bar data comes from the dashboard requests.
        /// </summary>
        public NotificationBarData GetNotificationBarData(GetNotificationBarDataParam param) => Db.DashboardRequests.GetNotificationBarData(param);

        public void SetProcessAction(SetProcessActionParam param)
        {
            // Process action, telemetry, the action guid check and admin config all go through the
            // legacy requests.
            Db.LegacyRequests.SetProcessAction(param);
        }

        public void SetTelemetry(SetTelemetryParam param)
        {
            Db.LegacyRequests.SetTelemetry(param);
        }

        public bool IsActionGuidSet(IsActionGuidSetParam param) => Db.LegacyRequests.IsActionGuidSet(param);

        public AdminConfigDto GetAdminConfig(string serverName) => Db.LegacyRequests.GetAdminConfig(serverName);

        public void SetAdminConfig(SetAdminConfigParam adminConfig)
        {
            Db.LegacyRequests.SetAdminConfig(adminConfig);
        }

        /// <summary>
        /// Software inventory comes back paged; its updates are read for one inventory id.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PagedDataResult<SoftwareInventoryItem> GetSoftwareInventory(GetSoftwareInventoryParam param) => Db.NodeRequests.GetSoftwareInventory(param);

        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client.GetSoftwareInventoryUpdatesResult GetSoftwareInventoryUpdates(IDParam softwareInventoryId) => Db.NodeRequests.GetSoftwareInventoryUpdates(softwareInventoryId);

        /// <summary>
        /// The same hardware inventory request serves GetClientDetails, which keeps only the first
        /// payload item.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.HardwareInventoryItem> GetHardwareInventory( NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetHardwareInventoryParam> param) => Db.NodeRequests.GetHardwareInventory(param);

        /// <summary>
        /// Patching overview, superseded patches, signatures and patch settings all go through the
        /// patching requests.
        /// </summary>
        public GetPatchingOverviewResult GetPatchingOverview(GetPatchingOverviewParam param) => Db.PatchingRequests.GetPatchingOverview(param);

        public System.Collections.Generic.List<PatchingOverviewItem> GetSupersededOverview(GetSupersededOverviewParam param) => Db.PatchingRequests.GetSupersededOverview(param);

        public bool HasDisabledPatchManagement(IDsParam netgroupIDs) => Db.PatchingRequests.HasDisabledPatchManagement(netgroupIDs);

        /// <summary>
        /// Patch signatures are queried through a NetgroupPagingContainer here, and by ids through
        /// GetPatchSignaturesByIDs.
        /// </summary>
        public GetPatchSignaturesResult GetPatchSignatures(NetgroupPagingContainer<GetPatchSignaturesParam> param) => Db.PatchingRequests.GetPatchSignatures(param);

        public System.Collections.Generic.List<PatchSignature> GetPatchSignaturesByIDs(IDsParam ids) => Db.PatchingRequests.GetPatchSignaturesByIDs(ids);

        /// <summary>
        /// Key gives the id and Value the signature query for the superseded patches.
        /// </summary>
        public System.Collections.Generic.List<PatchSignature> GetSupersededPatches(ItemPair<IDParam, GetPatchSignaturesParam> param) => Db.PatchingRequests.GetSupersededPatches(param.Key, param.Value);

        public void BlacklistPatches(BlacklistPatchParam param)
        {
            Db.PatchingRequests.BlacklistPatches(param);
        }

        public void SetPatchPriority(SetPatchPriorityParam param)
        {
            Db.PatchingRequests.SetPatchPriority(param);
        }

        public GetPatchSettingsResult GetPatchSettings(GetSettingsParam param) => Db.PatchingRequests.GetPatchSettings(param);

        public void ApplyPatchSettings(ApplySettingsByIDParam<PatchSettings> param)
        {
            Db.PatchingRequests.ApplyPatchSettings(param);
        }

        public void AddNewDeployJobs(System.Collections.Generic.List<AddDeployJobsParam> jobs)
        {
            // Deploy and detect jobs can each be added as a list of new jobs or by patch id, with
            // the parameters passed whole.
            Db.PatchingRequests.AddNewDeployJobs(jobs);
        }

        public void AddDeployJobsByPatchID(AddDeployJobsByPatchIDParam param)
        {
            Db.PatchingRequests.AddDeployJobsByPatchID(param);
        }

        public void AddNewDetectJobs(System.Collections.Generic.List<AddDetectJobsParam> jobs)
        {
            Db.PatchingRequests.AddNewDetectJobs(jobs);
        }

        public void AddDetectJobsByPatchID(AddDetectJobsByPatchIDParam param)
        {
            Db.PatchingRequests.AddDetectJobsByPatchID(param);
        }
    }
}
