/*
 * Declares the client side of a duplex WCF admin service in the asynchronous Begin/End pattern.
 * Each operation is a Begin method marked with OperationContract and AsyncPattern=true, which
 * takes its inputs followed by an AsyncCallback and a state object and returns an IAsyncResult.
 * That Begin method is paired with an End method of the same base name, which takes the
 * IAsyncResult and returns the reply. A caller starts a call with Begin, then hands the returned
 * IAsyncResult to End, which waits for the reply and either yields its value or rethrows the
 * failure. The interface keeps no state of its own: all data travels in the parameter and result
 * types from the imported Database and Infrastructure namespaces.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Windows;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using ClientTreeItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ClientTreeItem;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// Name and Namespace set the contract identity that appears in messages and metadata, so they
    /// must equal the service's values for calls to match; the C# interface name IAdminServiceAsync
    /// never reaches the wire. ConfigurationName is the string that an endpoint's contract setting
    /// in configuration must carry to bind to this interface. CallbackContract makes the contract
    /// duplex. A proxy must therefore be built with an instance context holding an
    /// IAdminServiceCallback implementation, over a binding that supports duplex traffic, or
    /// channel creation fails.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://services.dalnolio.example/business/admin", ConfigurationName="Dalnolio.AntiVirus.Business.Admin.IAdminService", Name="IAdminService", CallbackContract=typeof(IAdminServiceCallback))]
    public interface IAdminServiceAsync {
		
		/// <summary>
		/// Every pair in this interface follows one rule. WCF takes the operation name from the
		/// Begin method without its Begin prefix, here DeleteAdServerDomainItem, and looks up the
		/// End method by that same name. Renaming only one half, or putting the attribute on the
		/// End method, makes the contract invalid when the channel is built. The callback c runs
		/// once the call completes, on a thread the channel picks rather than the caller's. The
		/// value s comes back unchanged as the IAsyncResult's AsyncState, so the callback can
		/// recover its context.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteAdServerDomainItem(IDsParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// A void End still has to be called with the IAsyncResult that the matching Begin
		/// returned. It is the point where a service fault or a transport failure is rethrown as an
		/// exception, and where the call is finished. Calling it before the reply has arrived
		/// blocks the calling thread until it does.
		/// </summary>
		void EndDeleteAdServerDomainItem(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAdGroups(GetAdGroupsParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply is a single reference-typed object. As with every class-typed result in this
		/// interface, nothing in the contract rules out null, so callers that read members should
		/// allow for it.
		/// </summary>
		GetAdGroupsResult EndGetAdGroups(System.IAsyncResult r);

	    /// <summary>
	    /// The parameter name getAllAdGroupsParam becomes the name of the element that carries this
	    /// value in the request body, and the same holds for every parameter name here. It must
	    /// therefore match the name the service uses, so renaming a parameter is a change to the
	    /// wire format, not a local refactoring.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAdGroupsFromAllServerDomains(GetAllAdGroupsParam getAllAdGroupsParam, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply is a dictionary with one GetAdGroupsResult per int key. It is sent as a
		/// sequence of key and value entries and rebuilt into a Dictionary on receipt. What the
		/// keys identify is decided by the service; the contract only fixes their type.
		/// </summary>
		Dictionary<int, GetAdGroupsResult> EndGetAdGroupsFromAllServerDomains(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAssignAdGroup(AssignAdGroupParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The assignment reports its outcome as an AssignAdGroupState value rather than void. A
		/// caller therefore has two things to check: the value returned here, and any exception End
		/// throws.
		/// </summary>
		AssignAdGroupState EndAssignAdGroup(System.IAsyncResult r);
		
		/// <summary>
		/// The server is a bare string, not a parameter object, and the contract adds no check of
		/// its own. A null or empty name is passed to the service exactly as given.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAdServerDomains(string server, System.AsyncCallback c, object s);
		
		List<AdServerDomainItem> EndGetAdServerDomains(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAdServerDomain(IDParam id, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The AdLoginItem returned here is the same type that BeginAddAdDomain,
		/// BeginAdCheckServerDomain and the second member of BeginUpdateAdDomain's pair accept. A
		/// value read through this operation can be edited and sent back through those calls
		/// without conversion.
		/// </summary>
		AdLoginItem EndGetAdServerDomain(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddAdDomain(AdLoginItem login, System.AsyncCallback c, object s);
		
		void EndAddAdDomain(System.IAsyncResult r);
		
		/// <summary>
		/// Every Begin method here takes at most one data argument before the callback and state,
		/// so two values travel together in an ItemPair. Here that is an IDParam and an
		/// AdLoginItem. The order of the pair's members is part of the message and must match the
		/// service.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateAdDomain(ItemPair<IDParam, AdLoginItem> login, System.AsyncCallback c, object s);
		
		void EndUpdateAdDomain(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSyncAd(SyncAdParam param, System.AsyncCallback c, object s);
		
		void EndSyncAd(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAdCheckServerDomain(AdLoginItem credentials, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The outcome comes back as an enum value, not as an exception. If the service sends an
		/// enum member that this client's AdCheckServerDomainResultEnum does not define,
		/// deserializing the reply fails and End throws.
		/// </summary>
		AdCheckServerDomainResultEnum EndAdCheckServerDomain(System.IAsyncResult r);
		
		/// <summary>
		/// EnableJobParam is also the input type of BeginEnableScanJobs and BeginEnableRestoreJobs.
		/// A change to that type therefore affects all three job families at once.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableBackupJobs(EnableJobParam ids, System.AsyncCallback c, object s);
		
		void EndEnableBackupJobs(System.IAsyncResult r);

		/// <summary>
		/// The parameter name pathsAndPassword is the element name in the request body. It has to
		/// stay in step with the service even if ImportBackupArchivesParam changes shape.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginImportBackupArchives(ImportBackupArchivesParam pathsAndPassword, System.AsyncCallback c, object s);
		
		void EndImportBackupArchives(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddBackupJobDefinitionItem(AddBackupJobParam job, System.AsyncCallback c, object s);
		
		void EndAddBackupJobDefinitionItem(System.IAsyncResult r);
		
		/// <summary>
		/// The update sends a whole BackupJobDefinitionItem, not only an identifier. Every field
		/// the caller leaves unset travels with its default value, and the service receives those
		/// defaults along with the rest.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateBackupJobByID(BackupJobDefinitionItem job, System.AsyncCallback c, object s);
		
		void EndUpdateBackupJobByID(System.IAsyncResult r);
		
		/// <summary>
		/// GetBackups also takes a complete BackupJobDefinitionItem as its input. The full
		/// definition object is serialized into each request, even though the reply is only a list
		/// of BackupItem.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetBackups(BackupJobDefinitionItem jobDef, System.AsyncCallback c, object s);
		
		List<BackupItem> EndGetBackups(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetBackupArchiveFileTree(BackupArchiveFileTreeParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The file tree arrives as a flat List of BackupArchiveEntryItem. Any nesting has to be
		/// rebuilt by the caller from what each entry carries, because the list itself has no
		/// hierarchy.
		/// </summary>
		List<BackupArchiveEntryItem> EndGetBackupArchiveFileTree(System.IAsyncResult r);

		/// <summary>
		/// Four whitelist families follow with the same shape: AntiRansomware, ExploitProtection,
		/// BehaviorBlocker and Beast. In each, deletion takes an IDsParam and returns nothing, and
		/// reading takes a list of CollectionItemPair&lt;long?, string&gt; and returns a list of
		/// that family's item type.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteAntiRansomwareWhitelistItems(IDsParam p, System.AsyncCallback c, object s);
		
		void EndDeleteAntiRansomwareWhitelistItems(System.IAsyncResult r);
		
		/// <summary>
		/// Each CollectionItemPair in the list has a nullable long as its first type argument, so
		/// an entry with no numeric value can still be sent. The list itself may hold any number of
		/// entries, and an empty list is sent as it is.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAntiRansomwareWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The item type is written with its full namespace because the Settings namespace is not
		/// among the imports. Moving the type means changing this signature and its three sibling
		/// read operations.
		/// </summary>
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.AntiRansomwareWhitelistItem> EndGetAntiRansomwareWhitelistItems(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteExploitProtectionWhitelistItems(IDsParam p, System.AsyncCallback c, object s);
		
		void EndDeleteExploitProtectionWhitelistItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetExploitProtectionWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.ExploitProtectionWhitelistItem> EndGetExploitProtectionWhitelistItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteBehaviorBlockerWhitelistItems(IDsParam p, System.AsyncCallback c, object s);
		
		void EndDeleteBehaviorBlockerWhitelistItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetBehaviorBlockerWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.BehaviorBlockerWhitelistItem> EndGetBehaviorBlockerWhitelistItems(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteBeastWhitelistItems(IDsParam p, System.AsyncCallback c, object s);
		
		void EndDeleteBeastWhitelistItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetBeastWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.BeastWhitelistItem> EndGetBeastWhitelistItems(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginContainsCloseGapAvClients(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		/// <summary>
		/// A single bool answers for the whole IDsParam. The caller learns whether the condition
		/// holds for the set as a whole, but not which member of the set matched.
		/// </summary>
		bool EndContainsCloseGapAvClients(System.IAsyncResult r);
		
		/// <summary>
		/// The parameter is named machineName but is typed IDParam. Because the name is the request
		/// element name, it has to stay as it is to match the service, whatever value the IDParam
		/// carries.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientDetails(IDParam machineName, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client.ClientDetailsData EndGetClientDetails(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientStateStatistics(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		/// <summary>
		/// One ClientStateStatistics object comes back for the entire IDsParam set, not one per ID.
		/// Callers that need per-item figures must use an operation returning a list, such as
		/// BeginGetClientStatistics.
		/// </summary>
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.ClientStateStatistics EndGetClientStateStatistics(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginResetToDefault(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		void EndResetToDefault(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddGuardExclude(AddGuardExcludeParam machineNameAndExclude, System.AsyncCallback c, object s);
		
		void EndAddGuardExclude(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetPaginatorClientSettingsDataItems(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		List<PaginatorClientSettingsDataItem> EndGetPaginatorClientSettingsDataItems(System.IAsyncResult r);
		
		/// <summary>
		/// Here an IDsParam is named machineNames, while other operations name the same type
		/// netgroupIDs. The type is shared, but the element name differs per operation, and each
		/// name must match its own service operation.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientStatistics(IDsParam machineNames, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply is a list of ClientStatisticsItem. Its length need not equal the number of IDs
		/// sent, since the contract does not tie the two together.
		/// </summary>
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.ClientStatisticsItem> EndGetClientStatistics(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientStatusItems(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		List<ClientStatusItem> EndGetClientStatusItems(System.IAsyncResult r);
		
		/// <summary>
		/// NetgroupIDSettingsContainer&lt;T&gt; appears throughout this interface with different T:
		/// UninstallClientParam, GetClientsOverViewParam, EnableDeviceTypeParam,
		/// EnableApplicationParam and others. Each closed type is a distinct data type on the wire,
		/// so both sides must use the same T for the same operation.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUninstallClients(NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client.UninstallClientParam> param, System.AsyncCallback c, object s);
		
		void EndUninstallClients(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteNodes(IDsParam netgroupIds, System.AsyncCallback c, object s);
		
		void EndDeleteNodes(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetIdsOfUsedRssAndTheContainingGroups(string serverName, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply is a list of plain ints, unlike the IDParam and IDsParam wrappers used
		/// elsewhere. Passing these values back to other operations means wrapping them first.
		/// </summary>
		List<int> EndGetIdsOfUsedRssAndTheContainingGroups(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetAutoUpdate(SetAutoUpdateParam param, System.AsyncCallback c, object s);
		
		void EndSetAutoUpdate(System.IAsyncResult r);

	    /// <summary>
	    /// The IDsParam and the bool travel as one ItemPair, and the parameter name
	    /// machineNamesAndProgram is the request element name. The bool is sent for the whole set,
	    /// so every ID in the IDsParam gets the same value.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetUpdate(ItemPair<IDsParam, bool> machineNamesAndProgram, System.AsyncCallback c, object s);
		
		void EndSetUpdate(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableGuard(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		void EndEnableGuard(System.IAsyncResult r);
		
		/// <summary>
		/// The reboot mode is an enum carried as the pair's second member. Every RebootModeType
		/// value the client sends must exist in the service's enum, or the request fails to
		/// deserialize there.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetRebootMode(ItemPair<IDsParam, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.RebootModeType> netgroupIDsAndMode, System.AsyncCallback c, object s);
		
		void EndSetRebootMode(System.IAsyncResult r);
		
		/// <summary>
		/// Unlike BeginSetUpdate, which pairs its IDs with a bool, this request carries only an
		/// IDsParam with no separate flag. The same holds for BeginEnableOutlookPlugin,
		/// BeginEnableGuard and BeginActivateFirewall.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableOutbreakShield(IDsParam param, System.AsyncCallback c, object s);
		
		void EndEnableOutbreakShield(System.IAsyncResult r);
	    
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableOutlookPlugin(IDsParam param, System.AsyncCallback c, object s);
	    
	    void EndEnableOutlookPlugin(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientView(NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client.GetClientsOverViewParam> param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The overview result is built on the service from the container's settings, and the
		/// contract fixes only its type. Any paging or filtering depends on what
		/// GetClientsOverViewParam carries.
		/// </summary>
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client.GetClientOverviewResult EndGetClientView(System.IAsyncResult r);
		
		/// <summary>
		/// The IDsParam is named machineName in the singular, yet the reply at
		/// EndGetIsUninstallPending is one bool for however many IDs the set holds.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetIsUninstallPending(IDsParam machineName, System.AsyncCallback c, object s);

		bool EndGetIsUninstallPending(System.IAsyncResult r);
		
		/// <summary>
		/// The settings operations come in read and write pairs with different types. Reads take a
		/// GetSettingsParam and return a Get…SettingsResult. Writes take ApplySettingsByIDParam
		/// wrapping a …WithAuditing type, so a read result is not itself the input of the matching
		/// write.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetEMailSettings(GetSettingsParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.GetEMailSettingsResult EndGetEMailSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetMonitorSettings(GetSettingsParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.GetMonitorSettingsResult EndGetMonitorSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientSettings(GetSettingsParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.GetClientSettingsResult EndGetClientSettings(System.IAsyncResult r);
		
		/// <summary>
		/// The server names are declared as IEnumerable&lt;string&gt;, so the sequence is
		/// enumerated when the request is serialized. A deferred query passed here is evaluated at
		/// that moment, not when it was built.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetRemoteScanServers(IEnumerable<string> serverNames, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.RemoteScanServer> EndGetRemoteScanServers(System.IAsyncResult r);
		
		/// <summary>
		/// The settings type carries WithAuditing in its name and is wrapped in
		/// ApplySettingsByIDParam. The same wrapper is used for monitor, client, application
		/// control, device control, content control, internet control, firewall, Postfix, Squid,
		/// Exchange anti-spam and patch settings.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyEMailSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.EMailSettingsWithAuditing> param, System.AsyncCallback c, object s);

	    void EndApplyEMailSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyMonitorSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.MonitorSettingsWithAuditing> param, System.AsyncCallback c, object s);
		
		void EndApplyMonitorSettings(System.IAsyncResult r);
		
		/// <summary>
		/// AuditingData goes to the service on its own here, separately from the WithAuditing
		/// settings writes. Nothing in the contract links a call to this operation with any other
		/// call.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginPutAuditingIntoServerLog(AuditingData auditingData, System.AsyncCallback c, object s);
		
		void EndPutAuditingIntoServerLog(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyClientSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.ClientSettingsWithAuditing> param, System.AsyncCallback c, object s);
		
		void EndApplyClientSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientFeatureSettings(IDParam netgroupId, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Reading feature settings takes one IDParam and returns one ClientFeatureSettingsItem.
		/// Writing goes through BeginSetClientFeatureSettings with a different type,
		/// ClientFeatureSettingsParam.
		/// </summary>
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ClientFeatureSettingsItem EndGetClientFeatureSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetClientFeatureSettings(ClientFeatureSettingsParam param, System.AsyncCallback c, object s);
		
		void EndSetClientFeatureSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableDeviceType(NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EnableDeviceTypeParam> param, System.AsyncCallback c, object s);
		
		void EndEnableDeviceType(System.IAsyncResult r);
		
		/// <summary>
		/// EnableDeviceViaWhitelistEntryParam is not namespace-qualified, unlike
		/// EnableDeviceTypeParam just above. It resolves through the using directives, so changes
		/// to those directives can change which type this refers to.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableDeviceViaWhitelistEntry(NetgroupIDSettingsContainer<EnableDeviceViaWhitelistEntryParam> param, System.AsyncCallback c, object s);
		
		void EndEnableDeviceViaWhitelistEntry(System.IAsyncResult r);
	    
	    /// <summary>
	    /// The IDsParam and a string travel as one ItemPair. The reply is a list of
	    /// ApplicationControlRuleItem, which may be empty if nothing matches.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetByParentHash(ItemPair<IDsParam, string> param, System.AsyncCallback c, object s);
	    
	    List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.ApplicationControlRuleItem> EndGetByParentHash(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyApplicationControlSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.ApplicationControlSettings> param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// This is the one apply operation in the policy group that returns a value: an IDsParam.
		/// The caller gets identifiers back from the write and can pass them to later calls that
		/// take IDsParam.
		/// </summary>
		IDsParam EndApplyApplicationControlSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyDeviceControlSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.DeviceControlSettings> param, System.AsyncCallback c, object s);
		
		void EndApplyDeviceControlSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyContentControlSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.WebContentSettings> param, System.AsyncCallback c, object s);
		
		void EndApplyContentControlSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyInternetControlSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.InternetControlSettings> param, System.AsyncCallback c, object s);
	    
	    void EndApplyInternetControlSettings(System.IAsyncResult r);
		
		/// <summary>
		/// The anti-spam and web writes take NetgroupIDSettingsContainer instead of the
		/// ApplySettingsByIDParam used by the other policy writes. The two wrapper types are
		/// separate data types, so a settings object cannot be sent in the other wrapper.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyAntiSpamSettings(NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.AntiSpamSettings> param, System.AsyncCallback c, object s);
		
		void EndApplyAntiSpamSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyWebSettings(NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.WebSettingsWithAuditing> param, System.AsyncCallback c, object s);

	    void EndApplyWebSettings(System.IAsyncResult r);
		
		/// <summary>
		/// Database.Infrastructure is a partial name, resolved through the enclosing namespace
		/// Dalnolio.AntiVirus.Business.Admin. Moving this interface into an unrelated namespace
		/// breaks these references, while the fully qualified names elsewhere in the file keep
		/// compiling.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAntiSpamSettings(Database.Infrastructure.GetSettingsParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The result type is qualified in full while the parameter type uses a partial name. The
		/// two therefore resolve differently if the enclosing namespace changes.
		/// </summary>
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.GetAntiSpamSettingsResult EndGetAntiSpamSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableAuditHttp(IDsParam machineNames, System.AsyncCallback c, object s);
		
		void EndEnableAuditHttp(System.IAsyncResult r);
		
		/// <summary>
		/// The four policy reads that follow, for application, device, internet and content
		/// control, all take GetSettingsParam. Each returns a different result type from the
		/// PolicyManager namespace.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetApplicationControlSettings(GetSettingsParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetApplicationControlSettingsResult EndGetApplicationControlSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetDeviceControlSettings(GetSettingsParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetDeviceControlSettingsResult EndGetDeviceControlSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetInternetControlSettings(GetSettingsParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetInternetControlSettingsResult EndGetInternetControlSettings(System.IAsyncResult r);
		
		/// <summary>
		/// The GetSettingsParam here is named machineNames, while its sibling reads name the same
		/// type param. The element name in the request differs accordingly and must match this
		/// operation on the service.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetContentControlSettings(GetSettingsParam machineNames, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager.GetContentControlSettingsResult EndGetContentControlSettings(System.IAsyncResult r);
		
		/// <summary>
		/// Firewall settings use the ApplySettingsByIDParam wrapper under the parameter name items.
		/// Activation is a separate call that takes only the IDs, and the contract does not order
		/// the two.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyFirewallSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallSettings> items, System.AsyncCallback c, object s);
		
		void EndApplyFirewallSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginActivateFirewall(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		void EndActivateFirewall(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetDefaultBackupArchivePath(IDParam netgroupId, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The default backup archive path comes back as a string for a single IDParam. The caller
		/// must be ready for null or empty, since the contract does not exclude either.
		/// </summary>
		string EndGetDefaultBackupArchivePath(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetWebSettings(GetSettingsParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.GetWebSettingsResult EndGetWebSettings(System.IAsyncResult r);
		
		/// <summary>
		/// Web whitelist writes take a single ApplyWebWhitelistItemsParamWithAuditing rather than a
		/// generic wrapper. Reading goes through BeginGetWebWhitelistItems, which takes the same
		/// tenant list shape as the other whitelist reads.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyWebWhitelistItems(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.ApplyWebWhitelistItemsParamWithAuditing applyWebWhitelistItems, System.AsyncCallback c, object s);
		
		void EndApplyWebWhitelistItems(System.IAsyncResult r);
		
		/// <summary>
		/// The three browse operations that follow pair a query type with a result type:
		/// FileFolderQueryItem with FileFolderResult, FileInfoQuery with FileInfoResult, and
		/// DeviceInfoQuery with DeviceInfoResult.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientFolders(FileFolderQueryItem query, System.AsyncCallback c, object s);
		
		FileFolderResult EndGetClientFolders(System.IAsyncResult r);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetFileInfo(FileInfoQuery query, System.AsyncCallback c, object s);
		
		FileInfoResult EndGetFileInfo(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetDeviceInfo(DeviceInfoQuery query, System.AsyncCallback c, object s);
		
		DeviceInfoResult EndGetDeviceInfo(System.IAsyncResult r);
		
		/// <summary>
		/// In this ItemPair the IDsParam is the second member, whereas most other pairs in this
		/// interface put the IDs first. The member order is fixed by the type arguments and must
		/// match the service.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddClientMessage(ItemPair<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.ClientMessageParam, IDsParam> param, System.AsyncCallback c, object s);
		
		void EndAddClientMessage(System.IAsyncResult r);
		
		/// <summary>
		/// Message deletion takes an IDsParam. Reading takes a GetClientMessagesParam and returns a
		/// GetClientMessagesResult, not a plain list.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteMessageItems(IDsParam ids, System.AsyncCallback c, object s);
		
		void EndDeleteMessageItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientMessageItems(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.GetClientMessagesParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage.GetClientMessagesResult EndGetClientMessageItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCheckConnectivity(List<string> serverNames, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply is typed as IEnumerable of ServerEndpointConnectivity. A caller that needs a
		/// count or index access has to copy it into a list first.
		/// </summary>
		IEnumerable<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard.ServerEndpointConnectivity> EndCheckConnectivity(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginIsAntiSpamEnabled(IDsParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply is a nullable bool, so there are three outcomes: true, false and null. A
		/// caller that treats null as false merges two distinct answers.
		/// </summary>
		bool? EndIsAntiSpamEnabled(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetMobileExchangeSettings(IDParam netgroupId, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeMobileSettingsResult EndGetMobileExchangeSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginIsExchangeScanJobEnabled(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		/// <summary>
		/// IsExchangeScanJobEnabled returns a plain bool, unlike IsAntiSpamEnabled above. A missing
		/// answer cannot be expressed as null here.
		/// </summary>
		bool EndIsExchangeScanJobEnabled(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetExchangeSettings(GetSettingsParam netgroupIDs, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeSettingsResult EndGetExchangeSettings(System.IAsyncResult r);
		
		/// <summary>
		/// Exchange settings are written as an ItemPair of IDsParam and ExchangeSettings, not
		/// through ApplySettingsByIDParam. The element name machineNamesAndItem is fixed by this
		/// signature.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyExchangeSettings(ItemPair<IDsParam, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.ExchangeSettings> machineNamesAndItem, System.AsyncCallback c, object s);
		
		void EndApplyExchangeSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetExchangeMailboxes(IDsParam netgroupIds, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeMailboxResult> EndGetExchangeMailboxes(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetInitExchangeScanJobData(IDParam netgroupId, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job.InitExchangeScanJobData EndGetInitExchangeScanJobData(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetExchangeAntiSpamSettings(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetSettingsParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply pairs a nullable bool with the anti-spam result. The caller reads both
		/// members, and the bool can be null independently of the second member.
		/// </summary>
		ItemPair<bool?, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.GetExchangeAntiSpamSettingsResult> EndGetExchangeAntiSpamSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyExchangeAntiSpamSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange.AntiSpamSettings> p, System.AsyncCallback c, object s);
		
		void EndApplyExchangeAntiSpamSettings(System.IAsyncResult r);
		
		/// <summary>
		/// CreateLiMaInstallScript and CreateMacInstallPackage take the same parameter type and
		/// return the same result type. Only the operation name tells them apart, since WCF does
		/// not allow two operations with one name.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCreateLiMaInstallScript(Database.Infrastructure.Install.CreateLiMaInstallScriptParam param, System.AsyncCallback c, object s);
		
		Database.Infrastructure.Install.CreateInstallPackageResult EndCreateLiMaInstallScript(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCreateMacInstallPackage(Database.Infrastructure.Install.CreateLiMaInstallScriptParam param, System.AsyncCallback c, object s);
		
		Database.Infrastructure.Install.CreateInstallPackageResult EndCreateMacInstallPackage(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCreateWindowsInstallPackage(Database.Infrastructure.Install.CreateWindowsInstallPackageParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// All three install-package builders return CreateInstallPackageResult. Windows uses its
		/// own parameter type, CreateWindowsInstallPackageParam.
		/// </summary>
		Database.Infrastructure.Install.CreateInstallPackageResult EndCreateWindowsInstallPackage(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableScanJobs(EnableJobParam id, System.AsyncCallback c, object s);
		
		void EndEnableScanJobs(System.IAsyncResult r);
		
		/// <summary>
		/// Jobs are loaded through LoadJobsParam. Deleting and aborting take JobIDsParam,
		/// restarting takes RestartJobsParam, and adding takes AddScanJobsParam, so the job
		/// operations do not share one identifier type.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginLoadJobs(LoadJobsParam param, System.AsyncCallback c, object s);
		
		LoadJobsResult EndLoadJobs(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteJobs(JobIDsParam param, System.AsyncCallback c, object s);
		
		void EndDeleteJobs(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAbortJobs(JobIDsParam param, System.AsyncCallback c, object s);
		
		void EndAbortJobs(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginRestartJobs(RestartJobsParam param, System.AsyncCallback c, object s);
		
		void EndRestartJobs(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddScanJobs(AddScanJobsParam param, System.AsyncCallback c, object s);
		
		void EndAddScanJobs(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteScanJobLogs(IDsParam logIDs, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Scan job logs are deleted by an IDsParam of log IDs. They are read by a single job
		/// IDParam, which returns a list of ScanJobLogItem for that job.
		/// </summary>
		void EndDeleteScanJobLogs(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetScanJobLogs(IDParam jobID, System.AsyncCallback c, object s);
		
		List<ScanJobLogItem> EndGetScanJobLogs(System.IAsyncResult r);
		
		/// <summary>
		/// Five report actions follow: delete files, move to quarantine, move from quarantine,
		/// cure, and cure then move from quarantine. Each takes only an IDsParam and returns
		/// nothing, so success is known only by End returning without an exception.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginReportActionDeleteFiles(IDsParam param, System.AsyncCallback c, object s);
		
		void EndReportActionDeleteFiles(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginReportActionMoveToQuarantine(IDsParam param, System.AsyncCallback c, object s);
		
		void EndReportActionMoveToQuarantine(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginReportActionMoveFromQuarantine(IDsParam param, System.AsyncCallback c, object s);
		
		void EndReportActionMoveFromQuarantine(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginReportActionCureVirus(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		void EndReportActionCureVirus(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginReportActionCureVirusMoveFromQuarantine(IDsParam netgroupIDs, System.AsyncCallback c, object s);
		
		void EndReportActionCureVirusMoveFromQuarantine(System.IAsyncResult r);
		
		/// <summary>
		/// A scan job update sends a complete JobItem, so unset fields reach the service with their
		/// default values.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateScanJobById(JobItem job, System.AsyncCallback c, object s);
		
		void EndUpdateScanJobById(System.IAsyncResult r);
		
		/// <summary>
		/// The Postfix and Squid operations repeat the read and write pattern. Reads take
		/// GetSettingsParam under the name netgroupIDs and return a Get…Result from the Linux
		/// namespace; writes take ApplySettingsByIDParam with the matching settings type.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetPostfixAntiSpamSettings(GetSettingsParam netgroupIDs, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetPostfixAntiSpamSettingsResult EndGetPostfixAntiSpamSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyPostfixAntiSpamSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.PostfixAntiSpamSettings> param, System.AsyncCallback c, object s);
		
		void EndApplyPostfixAntiSpamSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetPostfixCommonSettings(GetSettingsParam netgroupIDs, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetPostfixCommonSettingsResult EndGetPostfixCommonSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyPostfixCommonSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.PostfixCommonSettings> param, System.AsyncCallback c, object s);
		
		void EndApplyPostfixCommonSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetSquidSettings(GetSettingsParam netgroupIDs, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetSquidSettingsResult EndGetSquidSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplySquidSettings(ApplySettingsByIDParam<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.SquidSettings> param, System.AsyncCallback c, object s);
		
		void EndApplySquidSettings(System.IAsyncResult r);
		
		/// <summary>
		/// Account logins are read by a list of server names. The parameter is named serverName in
		/// the singular, and that name is part of the message.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAccountLoginItems(List<string> serverName, System.AsyncCallback c, object s);
		
		List<AccountLoginItem> EndGetAccountLoginItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddAccountLogin(List<AccountLoginItem> item, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Adding takes a list of AccountLoginItem and returns a list of longs. The contract does
		/// not promise that the two lists line up one to one.
		/// </summary>
		List<long> EndAddAccountLogin(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateAccountLoginById(AccountLoginItem item, System.AsyncCallback c, object s);
		
		void EndUpdateAccountLoginById(System.IAsyncResult r);

	    /// <summary>
	    /// UpdateAccountLoginPassword and UpdateAccountLoginById both take a single
	    /// AccountLoginItem. They differ only by operation name, so the caller picks the operation
	    /// and the service decides which fields it uses.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateAccountLoginPassword(AccountLoginItem item, System.AsyncCallback c, object s);
	    
	    void EndUpdateAccountLoginPassword(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteAccountLogin(Dictionary<string, List<long>> item, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Deleting takes a dictionary from string keys to lists of long IDs. Duplicate keys cannot
		/// occur in a Dictionary, so one key carries all the IDs meant for it.
		/// </summary>
		void EndDeleteAccountLogin(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAssignedClients(IDParam param, System.AsyncCallback c, object s);
	    
	    /// <summary>
	    /// GetAssignedClients and GetClientServerMapping both return lists of NetgroupMmsItem. One
	    /// is keyed by an IDParam and the other by a server name string.
	    /// </summary>
	    List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.NetgroupMmsItem> EndGetAssignedClients(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientServerMapping(string serverName, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.NetgroupMmsItem> EndGetClientServerMapping(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetServerOverviewData(IDsParam param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ServerItem> EndGetServerOverviewData(System.IAsyncResult r);
		
		/// <summary>
		/// SyncSubnetServer takes a NamesParam, a type no other operation here uses. Deletion and
		/// auto-update permission for servers take an IDsParam instead.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSyncSubnetServer(NamesParam names, System.AsyncCallback c, object s);
		
		void EndSyncSubnetServer(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteServer(IDsParam id, System.AsyncCallback c, object s);
		
		void EndDeleteServer(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAllowSubnetAutoUpdate(IDsParam ids, System.AsyncCallback c, object s);
		
		void EndAllowSubnetAutoUpdate(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetNodes(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetNodesParam parentId, System.AsyncCallback c, object s);
		
		/// <summary>
		/// ClientTreeItem here resolves through the using alias at the top of the file. That alias
		/// pins it to the Database.Infrastructure type regardless of same-named types in the other
		/// imported namespaces.
		/// </summary>
		List<ClientTreeItem> EndGetNodes(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCanBeMovedToOtherTenant(IDsParam param, System.AsyncCallback c, object s);
		
		bool EndCanBeMovedToOtherTenant(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateComment(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.UpdateCommentParam param, System.AsyncCallback c, object s);
		
		void EndUpdateComment(System.IAsyncResult r);
		
		/// <summary>
		/// Activation sends a CollectionItemPair of string and IDParam. The reply is a list of
		/// ItemPair&lt;string, int&gt;, one pair per string the service reports on, and the
		/// contract does not fix how many pairs come back.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginActivateClients(CollectionItemPair<string, IDParam> machineNamesAndNetgroupId, System.AsyncCallback c, object s);
		
		List<ItemPair<string, int>> EndActivateClients(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddGroup(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AddGroupParam nameAndParentId, System.AsyncCallback c, object s);

	    /// <summary>
	    /// AddGroup returns an int, a value type, so the reply can never be null. How the service
	    /// signals that no group was created is not expressed in this return type.
	    /// </summary>
	    int EndAddGroup(System.IAsyncResult r);
	    
	    /// <summary>
	    /// Renaming sends the IDParam and the new name as one ItemPair. An empty or null name is
	    /// passed as given.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginRenameGroup(ItemPair<IDParam, string> idAndName, System.AsyncCallback c, object s);
	    
	    void EndRenameGroup(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUnbindNetgroupActiveDirectory(IDParam id, System.AsyncCallback c, object s);
		
		void EndUnbindNetgroupActiveDirectory(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetSelectADDialogData(IDParam id, System.AsyncCallback c, object s);
		
		/// <summary>
		/// GetSelectADDialogData returns a NetgroupAdItem for one IDParam.
		/// UnbindNetgroupActiveDirectory takes the same IDParam type but returns nothing.
		/// </summary>
		NetgroupAdItem EndGetSelectADDialogData(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAssignSubnetMms(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.UpdateNetgroupSubnetMmsParam param, System.AsyncCallback c, object s);
		
		void EndAssignSubnetMms(System.IAsyncResult r);
	    
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginMoveClient(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.MoveClientParam param, System.AsyncCallback c, object s);
		
		void EndMoveClient(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginMoveGroup(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.MoveGroupParam param, System.AsyncCallback c, object s);
		
		void EndMoveGroup(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetChildrenCountByNetgroupId(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetChildrenCountByNetgroupIdParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Both child-count operations return a plain int. Each takes its own parameter type, one
		/// for netgroup IDs and one for tenant IDs.
		/// </summary>
		int EndGetChildrenCountByNetgroupId(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetChildrenCountByTenantId(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetChildrenCountByTenantIdParam param, System.AsyncCallback c, object s);
		
		int EndGetChildrenCountByTenantId(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyRuleSetChanges(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.RuleSetsViewApplyParam param, System.AsyncCallback c, object s);
		
		void EndApplyRuleSetChanges(System.IAsyncResult r);

		/// <summary>
		/// Firewall policies are added as a list of AddFirewallPolicyParam in one request. An empty
		/// list is sent as it is.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddFirewallPolicy(List<AddFirewallPolicyParam> param, System.AsyncCallback c, object s);
		
		void EndAddFirewallPolicy(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableApplication(NetgroupIDSettingsContainer<EnableApplicationParam> param, System.AsyncCallback c, object s);
		
		void EndEnableApplication(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginInsertGlobalContentControlListEntry(AddContentCtrlWhiteBlacklistItemParam param, System.AsyncCallback c, object s);
		
		void EndInsertGlobalContentControlListEntry(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginRemoveUrlFromContentBlacklist(DeleteUrlFromContentBlacklistParam param, System.AsyncCallback c, object s);
		
		void EndRemoveUrlFromContentBlacklist(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetFirewallSettings(GetSettingsParam param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallOverviewData EndGetFirewallSettings(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginInsertBehaviourWhitelistItem(InsertBehaviourWhitelistItemParam param, System.AsyncCallback c, object s);
		
		void EndInsertBehaviourWhitelistItem(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginInsertBeastWhitelistItem(InsertBeastWhitelistItemParam param, System.AsyncCallback c, object s);
		
		void EndInsertBeastWhitelistItem(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddFirewallRuleSet(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.AddFirewallRuleSetData ruleSetData, System.AsyncCallback c, object s);
		
		void EndAddFirewallRuleSet(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteFirewallRuleSet(IDParam profileId, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Deleting a rule set returns a bool. The caller has two failure signals to check: a false
		/// reply and an exception from End.
		/// </summary>
		bool EndDeleteFirewallRuleSet(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetFirewallRuleSets(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.GetFirewallRulesetParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Rule sets are read as a list through GetFirewallRulesetParam, or one at a time through
		/// an IDParam. Their rules come separately from BeginGetFirewallRules, keyed by the same
		/// kind of IDParam.
		/// </summary>
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet> EndGetFirewallRuleSets(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetFirewallRuleSet(IDParam profileID, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet EndGetFirewallRuleSet(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetWebWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.WebWhitelistItem> EndGetWebWhitelistItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetFirewallRules(IDParam profileId, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRule> EndGetFirewallRules(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddToAntiRansomwareWhitelist(IDsParam ids, System.AsyncCallback c, object s);
		
		void EndAddToAntiRansomwareWhitelist(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddToExploitWhitelist(IDsParam ids, System.AsyncCallback c, object s);
		
		void EndAddToExploitWhitelist(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetLogs(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.GetLogsParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Logs come back as a PagedDataResult of ServerLogItem. The same wrapper is used for
		/// reports, report definitions, software inventory and hardware inventory.
		/// </summary>
		PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ServerLogItem> EndGetLogs(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginBlockKeyboard(IDsParam reportIDs, System.AsyncCallback c, object s);
		
		void EndBlockKeyboard(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddToAntiSpamBlackWhitelist(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.AddToAntiSpamBlackWhitelistParam param, System.AsyncCallback c, object s);
		
		void EndAddToAntiSpamBlackWhitelist(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginLoadReportChildren(IDParam reportId, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem> EndLoadReportChildren(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetToplistInfectedClients(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.StatisticParam param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.InfectionInfo> EndGetToplistInfectedClients(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetToplistVirusNames(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.StatisticParam param, System.AsyncCallback c, object s);
		
		List<ItemPair<string, int>> EndGetToplistVirusNames(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetToplistSenders(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.StatisticParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply is a dictionary keyed by the Sender type from the Server.Infrastructure models
		/// namespace. Looking up a key in it therefore depends on how Sender defines equality and
		/// hash codes.
		/// </summary>
		Dictionary<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport.Sender, int> EndGetToplistSenders(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetReportItems(NetgroupIDSettingsContainer<GetReportItemsParam> param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The reply uses partial namespace names that resolve through the enclosing namespace,
		/// like the parameter of BeginGetAntiSpamSettings. Moving the interface changes how these
		/// names resolve.
		/// </summary>
		Database.Infrastructure.PagedDataResult<Database.Infrastructure.Report.ReportItem> EndGetReportItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetReportItemsById(IDsParam param, System.AsyncCallback c, object s);
		
		List<Database.Infrastructure.Report.ReportItem> EndGetReportItemsById(System.IAsyncResult r);
		
		/// <summary>
		/// SetReportsAsRead and SetLogsAsRead share the ItemPair&lt;IDsParam, bool&gt; shape. The
		/// bool is applied to every ID in the set, so marking items read and unread needs separate
		/// calls.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetReportsAsRead(ItemPair<IDsParam, bool> idsAndRead, System.AsyncCallback c, object s);
		
		void EndSetReportsAsRead(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetLogsAsRead(ItemPair<IDsParam, bool> idsAndRead, System.AsyncCallback c, object s);
		
		void EndSetLogsAsRead(System.IAsyncResult r);
		
		/// <summary>
		/// DeleteQuarantaineFile and DeleteReports take the same DeleteReportsParam. Only the
		/// operation name chooses which of the two the service performs.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteQuarantaineFile(DeleteReportsParam param, System.AsyncCallback c, object s);
		
		void EndDeleteQuarantaineFile(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteReports(DeleteReportsParam param, System.AsyncCallback c, object s);
		
		void EndDeleteReports(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginExportReportItems(IDsParam param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ExportReportItem> EndExportReportItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddTestAlert(AddTestAlertParam param, System.AsyncCallback c, object s);
		
		void EndAddTestAlert(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEditComments(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EditCommentsParam param, System.AsyncCallback c, object s);
		
		void EndEditComments(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetCommentHistory(IDParam reportId, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.CommentItem> EndGetCommentHistory(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDownloadQuarantineFile(IDParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// The quarantine file comes back as a string, not a byte array. Its content and encoding
		/// are fixed by the service.
		/// </summary>
		string EndDownloadQuarantineFile(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteReportHistoryItems(IDsParam p, System.AsyncCallback c, object s);
		
		void EndDeleteReportHistoryItems(System.IAsyncResult r);
		
		/// <summary>
		/// Running reports takes an IDsParam and returns nothing. The executed output is read
		/// separately through BeginGetExecutedReport, which returns a string for one IDParam.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginExecuteReportNow(IDsParam param, System.AsyncCallback c, object s);
		
		void EndExecuteReportNow(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetExecutedReport(IDParam param, System.AsyncCallback c, object s);
		
		string EndGetExecutedReport(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetReportHistory(IDParam param, System.AsyncCallback c, object s);
		
		List<ReportHistoryItem> EndGetReportHistory(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateReportDefinition(UpdateReportDefinitionParam report, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Updating a report definition returns a bool, and so does BeginAddReportDefinition. A
		/// false reply and an exception from End are separate failure signals that a caller must
		/// each handle.
		/// </summary>
		bool EndUpdateReportDefinition(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateReportDefinitionByStartupWizard(Database.Infrastructure.ReportManager.UpdateReportDefinitionByGuid definition, System.AsyncCallback c, object s);
		
		void EndUpdateReportDefinitionByStartupWizard(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteMailGroups(IDsParam items, System.AsyncCallback c, object s);
    
		/// <summary>
		/// Deleting mail groups returns a list of IDParam. The caller gets identifiers back, and
		/// the contract does not say that they match the IDs sent.
		/// </summary>
		List<Database.Infrastructure.IDParam> EndDeleteMailGroups(System.IAsyncResult r);
        
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddMailGroups(AddMailGroupItemsParam items, System.AsyncCallback c, object s);
		
		void EndAddMailGroups(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetReportDefinition(GetReportDefinitionParam id, System.AsyncCallback c, object s);
		
		GetReportDefinitionResult EndGetReportDefinition(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetReportModuleInfos(GetReportModuleInfosParam p, System.AsyncCallback c, object s);
		
		List<ReportModuleInfo> EndGetReportModuleInfos(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetReportDefinitionPreview(GetReportDefinitionPreviewParam report, System.AsyncCallback c, object s);
		
		string EndGetReportDefinitionPreview(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddReportDefinition(Database.Infrastructure.AddReportDefinitionParam report, System.AsyncCallback c, object s);
		
		bool EndAddReportDefinition(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetReportDefinitions(Database.Infrastructure.GetReportDefinitionsParam p, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Report definitions are read paged as a PagedDataResult of ReportDefinition. Deleting and
		/// cloning take an IDsParam and return nothing.
		/// </summary>
		PagedDataResult<ReportDefinition> EndGetReportDefinitions(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteReportDefinition(IDsParam p, System.AsyncCallback c, object s);
		
		void EndDeleteReportDefinition(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetMailGroupItems(List<string> serverNames, System.AsyncCallback c, object s);
		
		List<MailGroupItem> EndGetMailGroupItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetMailOptions(List<string> serverNames, System.AsyncCallback c, object s);
		
		/// <summary>
		/// Mail options are read for a list of server names but written through
		/// SetMailOptionsParam. The read and write types therefore differ.
		/// </summary>
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetMailOptionsResult EndGetMailOptions(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetMailOptions(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMailOptionsParam param, System.AsyncCallback c, object s);
		
		void EndSetMailOptions(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCloneReportDefinitions(IDsParam param, System.AsyncCallback c, object s);
		
		void EndCloneReportDefinitions(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetRestoreJobSummary(IDParam id, System.AsyncCallback c, object s);
		
		string EndGetRestoreJobSummary(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginEnableRestoreJobs(EnableJobParam jobs, System.AsyncCallback c, object s);
		
		void EndEnableRestoreJobs(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddRestoreJob(ItemPair<IDParam, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job.AddRestoreJobParam> param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// AddRestoreJob returns a list of RestoreJobItem. BeginUpdateRestoreJobsById accepts the
		/// same type, so items returned here can be changed and sent back in one call.
		/// </summary>
		List<RestoreJobItem> EndAddRestoreJob(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateRestoreJobsById(List<RestoreJobItem> jobs, System.AsyncCallback c, object s);
		
		void EndUpdateRestoreJobsById(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetServerStatusLogFile(string serverName, System.AsyncCallback c, object s);
		
		string EndGetServerStatusLogFile(System.IAsyncResult r);
		
		/// <summary>
		/// The server name and a bool travel as one ItemPair. The reply is a single
		/// GetServerStateResult.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetServerState(ItemPair<string, bool> param, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetServerStateResult EndGetServerState(System.IAsyncResult r);

		/// <summary>
		/// Server-level settings use ServerSettingsContainer&lt;T&gt; for writes and a list of
		/// server names for reads. The read returns a single settings item, not one per server. The
		/// same pattern holds for signature, stepwise, backup and clean-up settings.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyApplicationFilesUpdateSettings(ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ApplicationFilesUpdateSettingsItem> settings, System.AsyncCallback c, object s);
		
		void EndApplyApplicationFilesUpdateSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetApplicationFilesUpdateSettings(List<string> serverNames, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.ApplicationFilesUpdateSettingsItem EndGetApplicationFilesUpdateSettings(System.IAsyncResult r);

		/// <summary>
		/// SetMoveClientSettings and MoveClientsByRules take the same SetMoveClientSettingsParam.
		/// The operation name alone decides which of the two runs, and BeginGetMoveClientSettings
		/// reads the settings back for one server name.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetMoveClientSettings(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMoveClientSettingsParam param, System.AsyncCallback c, object s);
		
		void EndSetMoveClientSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginMoveClientsByRules(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetMoveClientSettingsParam param, System.AsyncCallback c, object s);
		
		void EndMoveClientsByRules(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetMoveClientSettings(string serverName, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.MoveClientSettings EndGetMoveClientSettings(System.IAsyncResult r);
		
		/// <summary>
		/// The path check sends two strings in an ItemPair. Their order is fixed by the pair and
		/// must match the service's expectation.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCheckPathForArchive(ItemPair<string, string> path, System.AsyncCallback c, object s);
		
		bool EndCheckPathForArchive(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateAuthorization(UpdateAuthorizationParam param, System.AsyncCallback c, object s);
		
		void EndUpdateAuthorization(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginMigrateSources(IDsParam sources, System.AsyncCallback c, object s);
		
		void EndMigrateSources(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetNewReportDefinitionData(List<string> serverNames, System.AsyncCallback c, object s);
		
		GetNewReportDefinitionDataResult EndGetNewReportDefinitionData(System.IAsyncResult r);
		
		/// <summary>
		/// The client search is split into two operations. Starting it returns a
		/// SearchClientsResult, and its state is read separately through GetClientSearchStateParam,
		/// so a caller polls the second after calling the first.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetSearchClientData(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetClientSearchStateParam p, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetClientSearchStateResult EndGetSearchClientData(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginStartClientSearch(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SearchClientsParam p, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SearchClientsResult EndStartClientSearch(System.IAsyncResult r);
		
		/// <summary>
		/// SerializeFirewallRuleSet and DeserializeFirewallRuleSet are type inverses: one turns a
		/// FirewallRuleSet into a byte array, the other turns a byte array back into a
		/// FirewallRuleSet. The byte array travels in the message as an encoded block.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSerializeFirewallRuleSet(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet obj, System.AsyncCallback c, object s);
		
		byte[] EndSerializeFirewallRuleSet(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeserializeFirewallRuleSet(byte[] obj, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet EndDeserializeFirewallRuleSet(System.IAsyncResult r);
		
		/// <summary>
		/// GetLicenseInfoLinkParams and GetLicenseInfoForTenant both take only a server name
		/// string, and they return different result types.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetLicenseInfoLinkParams(string serverName, System.AsyncCallback c, object s);
		
		GetLicenseInfoLinkParamsResult EndGetLicenseInfoLinkParams(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetLicenseInfoForTenant(string serverName, System.AsyncCallback c, object s);
		
		LicenseResult EndGetLicenseInfoForTenant(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAvailableReportLanguageCodes(List<string> serverName, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.LanguageCode> EndGetAvailableReportLanguageCodes(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetInstallConfigInfo(IDParam netgroupId, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.InstallConfigInfoItem EndGetInstallConfigInfo(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetInstallInfo(List<string> param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.InstallInfoItem> EndGetInstallInfo(System.IAsyncResult r);
		
		/// <summary>
		/// The parameter name itemAndFirewall names a single RemoteInstallParam. Because it is the
		/// request element name, it must stay in step with the service.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginRemoteInstall(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.RemoteInstallParam itemAndFirewall, System.AsyncCallback c, object s);
		
		void EndRemoteInstall(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetInstallLog(IDParam param, System.AsyncCallback c, object s);
		
		string EndGetInstallLog(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetRemoteInstallLinuxClientLog(string serverName, System.AsyncCallback c, object s);
		
		/// <summary>
		/// GetInstallLog and GetRemoteInstallLinuxClientLog both return a log as a single string.
		/// The first is keyed by an IDParam, the second by a server name.
		/// </summary>
		string EndGetRemoteInstallLinuxClientLog(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteInstallInfo(IDsParam ids, System.AsyncCallback c, object s);
		
		void EndDeleteInstallInfo(System.IAsyncResult r);
		
		/// <summary>
		/// Install packages are deleted by passing the InstallPackage objects themselves, the same
		/// type that BeginGetInstallPackages returns. A list read earlier can be filtered and sent
		/// back directly.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteInstallPackages(List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.InstallPackage> param, System.AsyncCallback c, object s);
		
		void EndDeleteInstallPackages(System.IAsyncResult r);

		/// <summary>
		/// Server logs are deleted by an IDsParam. They are exported through ExportServerLogParam,
		/// which returns the full list of ServerLogItem rather than a paged result.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteServerLogsByIDs(IDsParam ids, System.AsyncCallback c, object s);
		
		void EndDeleteServerLogsByIDs(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginExportServerLogItems(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ExportServerLogParam param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ServerLogItem> EndExportServerLogItems(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetSignatureUpdateSettings(List<string> serverNames, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.SignatureFilesUpdateSettingsItem EndGetSignatureUpdateSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplySignatureUpdateSettings(ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.SignatureFilesUpdateSettingsItem> param, System.AsyncCallback c, object s);
		
		void EndApplySignatureUpdateSettings(System.IAsyncResult r);
		
		/// <summary>
		/// Unlike the other server-settings reads, which take a list of server names, this one
		/// takes a ServerSettingsContainer&lt;bool&gt;. Its write counterpart is
		/// BeginApplyUpdateServerSettings.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetUpdateServerSettings(ServerSettingsContainer<bool> param, System.AsyncCallback c, object s);

	    Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.UpdateServerSettings EndGetUpdateServerSettings(System.IAsyncResult r);

	    /// <summary>
	    /// Rollback settings are written as an ItemPair of server name and RollbackSettings and
	    /// read back by server name alone. The read and write share the RollbackSettings type.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetEngineRollbackSettings(ItemPair<string, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.RollbackSettings> param, System.AsyncCallback c, object s);
	    
	    void EndSetEngineRollbackSettings(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetRollbackSettings(string serverName, System.AsyncCallback c, object s);
	    
	    Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.RollbackSettings EndGetRollbackSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetServerAlertSettingsViewData(List<string> p, System.AsyncCallback c, object s);

	    Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.GetServerAlertSettingsViewDataResult EndGetServerAlertSettingsViewData(System.IAsyncResult r);

	    /// <summary>
	    /// Setup agent data is read with GetClientSetupAgentDataParam and written with
	    /// ClientSetupAgentParam. The read returns ClientSetupAgentData, which is not the write's
	    /// input type.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetClientSetupAgentData(GetClientSetupAgentDataParam p, System.AsyncCallback c, object s);
	    
	    ClientSetupAgentData EndGetClientSetupAgentData(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetClientSetupAgentData(ClientSetupAgentParam item, System.AsyncCallback c, object s);
	    
	    void EndSetClientSetupAgentData(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetServerAlertSettingsViewData(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SetServerAlertSettingsViewDataParam item, System.AsyncCallback c, object s);
	    
	    void EndSetServerAlertSettingsViewData(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetBackupPassword(string serverName, System.AsyncCallback c, object s);
	    
	    /// <summary>
	    /// The backup password comes back as a plain string in the reply body.
	    /// </summary>
	    string EndGetBackupPassword(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetLastMmsSignatureUpdateTime(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings.GetLastMmsSignatureUpdateTimeParam p, System.AsyncCallback c, object s);
	    
	    /// <summary>
	    /// DateTime is a value type, so the reply can never be null. A service with no update time
	    /// to report must send some concrete DateTime value.
	    /// </summary>
	    DateTime EndGetLastMmsSignatureUpdateTime(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDoInternetUpdate(DoInternetUpdateParam param, System.AsyncCallback c, object s);
		
		void EndDoInternetUpdate(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetReportStatistic(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.GetReportStatisticParam param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic.ReportStatisticItem> EndGetReportStatistic(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginCreateTenant(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.CreateTenantParam param, System.AsyncCallback c, object s);
		
		/// <summary>
		/// CreateTenant and UpdateTenant both return a TenantItem. The caller should use the
		/// returned object rather than its own copy, since the service may have filled in fields.
		/// </summary>
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem EndCreateTenant(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginReadTenants(List<string> serverNames, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> EndReadTenants(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUpdateTenant(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem tenant, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem EndUpdateTenant(System.IAsyncResult r);
		
		/// <summary>
		/// Tenants are deleted by sending TenantItem objects, not IDs. Items read through
		/// BeginReadTenants or the ReadTenantsBy operations can be passed straight back.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginDeleteTenants(List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> tenants, System.AsyncCallback c, object s);
		
		void EndDeleteTenants(System.IAsyncResult r);
		
		/// <summary>
		/// GenerateTenantIdentifier returns a string and IsTenantIdentifierAvailable returns a
		/// bool. The two are separate round trips, so availability can change between them.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGenerateTenantIdentifier(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.GenerateTenantIdentifierParam param, System.AsyncCallback c, object s);
		
		string EndGenerateTenantIdentifier(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginIsTenantIdentifierAvailable(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.IsIdentifierAvailableParam param, System.AsyncCallback c, object s);
		
		bool EndIsTenantIdentifierAvailable(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginReadTenantsByIdentifier(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.ReadTenantsByIdentifierParam param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> EndReadTenantsByIdentifier(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginReadTenantsByLoginName(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.ReadTenantsByLoginParam param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant.TenantItem> EndReadTenantsByLoginName(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginUnblockWebContentCategory(UnblockWebContentParam param, System.AsyncCallback c, object s);
		
		void EndUnblockWebContentCategory(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetWebContentCategories(List<string> servers, System.AsyncCallback c, object s);
		
		List<WebContentCategoryItem> EndGetWebContentCategories(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetLocalIP(string serverName, System.AsyncCallback c, object s);
		
		string EndGetLocalIP(System.IAsyncResult r);
		
		/// <summary>
		/// Import takes an ImportParam and returns a bool, while Export returns a byte array. A
		/// failed import can surface either as false or as an exception from End.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginImport(ImportParam param, System.AsyncCallback c, object s);
		
		bool EndImport(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginExport(ExportParam param, System.AsyncCallback c, object s);
		
		byte[] EndExport(System.IAsyncResult r);

	    /// <summary>
	    /// The server names and an int travel as one ItemPair. The reply is a list of LicenseInfo
	    /// whose length the contract does not fix.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetLicenseCount(ItemPair<List<string>, int> p, System.AsyncCallback c, object s);
	    
	    List<LicenseInfo> EndGetLicenseCount(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginAddLogins(AddLoginsParam data, System.AsyncCallback c, object s);
	    
	    List<CommonServerSettings> EndAddLogins(System.IAsyncResult r);

	    /// <summary>
	    /// Logout is the one operation with no data argument: its Begin takes only the callback and
	    /// state. The request body is empty apart from the operation itself.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginLogout(System.AsyncCallback c, object s);
	    
	    void EndLogout(System.IAsyncResult r);

	    /// <summary>
	    /// AddLogins returns a list of CommonServerSettings. RemoveLogin takes a single server name
	    /// and returns nothing.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginRemoveLogin(string server, System.AsyncCallback c, object s);
	    
	    void EndRemoveLogin(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyUpdateServerSettings(ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.UpdateServerSettings> param, System.AsyncCallback c, object s);
		
		void EndApplyUpdateServerSettings(System.IAsyncResult r);
		
		/// <summary>
		/// Stepwise update settings follow the server-settings pattern: a ServerSettingsContainer
		/// of StepwiseUpdateSettingsItem to write, and a list of server names to read back one
		/// item.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyStepwiseUpdateSettings(ServerSettingsContainer<StepwiseUpdateSettingsItem> param, System.AsyncCallback c, object s);
		
		void EndApplyStepwiseUpdateSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetStepwiseUpdateSettings(List<string> serverNames, System.AsyncCallback c, object s);
		
		StepwiseUpdateSettingsItem EndGetStepwiseUpdateSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyBackupServerSettings(ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerBackupSettingsItem> param, System.AsyncCallback c, object s);
		
		void EndApplyBackupServerSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetBackupServerSettings(List<string> serverNames, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerBackupSettingsItem EndGetBackupServerSettings(System.IAsyncResult r);
		
		/// <summary>
		/// Sync settings are the exception among the server-settings families: they are written
		/// through NetgroupIDSettingsContainer and read by an IDParam, not by server names.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplySyncSettings(NetgroupIDSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SyncSettings> param, System.AsyncCallback c, object s);
		
		void EndApplySyncSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetSyncSettings(IDParam idParam, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.SyncSettings EndGetSyncSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetCleanUpSettings(List<string> serverNames, System.AsyncCallback c, object s);
		
		Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerSettingsCleanUpItem EndGetCleanUpSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginApplyCleanUpSettings(ServerSettingsContainer<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ServerSettingsCleanUpItem> param, System.AsyncCallback c, object s);
		
		void EndApplyCleanUpSettings(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetInstallPackages(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install.GetInstallPackagesParam param, System.AsyncCallback c, object s);
		
		List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.InstallPackage> EndGetInstallPackages(System.IAsyncResult r);

		/// <summary>
		/// GetNotificationBarData, SetProcessAction, SetTelemetry and IsActionGuidSet each take
		/// their own parameter type. Only IsActionGuidSet returns a value, a plain bool.
		/// </summary>
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetNotificationBarData(GetNotificationBarDataParam param, System.AsyncCallback c, object s);
		
		NotificationBarData EndGetNotificationBarData(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetProcessAction(SetProcessActionParam param, System.AsyncCallback c, object s);
		
		void EndSetProcessAction(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetTelemetry(SetTelemetryParam param, System.AsyncCallback c, object s);
		
		void EndSetTelemetry(System.IAsyncResult r);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginIsActionGuidSet(IsActionGuidSetParam param, System.AsyncCallback c, object s);

		bool EndIsActionGuidSet(System.IAsyncResult r);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetAdminConfig(string serverName, System.AsyncCallback c, object s);

	    /// <summary>
	    /// The admin config is returned as AdminConfigDto from the Server.Infrastructure contracts
	    /// namespace, but written through SetAdminConfigParam. Read and write use different types.
	    /// </summary>
	    Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin.AdminConfigDto EndGetAdminConfig(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginSetAdminConfig(SetAdminConfigParam adminConfig, System.AsyncCallback c, object s);
	    void EndSetAdminConfig(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
        System.IAsyncResult BeginGetSoftwareInventory(GetSoftwareInventoryParam param, System.AsyncCallback c, object s);
	    /// <summary>
	    /// Software inventory is read paged through GetSoftwareInventoryParam. The updates for one
	    /// entry are read separately by that entry's IDParam.
	    /// </summary>
	    PagedDataResult<SoftwareInventoryItem> EndGetSoftwareInventory(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginGetSoftwareInventoryUpdates(IDParam softwareInventoryId, System.AsyncCallback c, object s);
	    Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client.GetSoftwareInventoryUpdatesResult EndGetSoftwareInventoryUpdates(System.IAsyncResult r);

	    /// <summary>
	    /// Hardware inventory takes its parameter inside NetgroupIDSettingsContainer, while
	    /// software inventory takes its parameter type directly. Both return a PagedDataResult.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
	    System.IAsyncResult BeginGetHardwareInventory(NetgroupIDSettingsContainer<GetHardwareInventoryParam> param,
	        System.AsyncCallback c, object s);

	    PagedDataResult<HardwareInventoryItem> EndGetHardwareInventory(System.IAsyncResult r);

	    /// <summary>
	    /// The patching operations form their own group. Overviews, superseded items, signatures,
	    /// settings, blacklisting, priorities, and deploy and detect jobs all take types imported
	    /// from the Patching namespace.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginGetPatchingOverview(GetPatchingOverviewParam param, System.AsyncCallback c, object s);
	    GetPatchingOverviewResult EndGetPatchingOverview(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginGetSupersededOverview(GetSupersededOverviewParam param, System.AsyncCallback c, object s);
	    /// <summary>
	    /// System.Collections.Generic.List written out in full is the same List used elsewhere in
	    /// this interface. The longer form changes nothing on the wire.
	    /// </summary>
	    System.Collections.Generic.List<PatchingOverviewItem> EndGetSupersededOverview(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginHasDisabledPatchManagement(IDsParam netgroupIDs, System.AsyncCallback c, object s);
	    bool EndHasDisabledPatchManagement(System.IAsyncResult r);

	    /// <summary>
	    /// Patch signatures are read through NetgroupPagingContainer, a wrapper no other operation
	    /// here uses. BeginGetPatchSignaturesByIDs and BeginGetSupersededPatches return plain lists
	    /// of PatchSignature instead.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginGetPatchSignatures(NetgroupPagingContainer<GetPatchSignaturesParam> param, System.AsyncCallback c, object s);
	    GetPatchSignaturesResult EndGetPatchSignatures(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginGetPatchSignaturesByIDs(IDsParam ids, System.AsyncCallback c, object s);
	    System.Collections.Generic.List<PatchSignature> EndGetPatchSignaturesByIDs(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginGetSupersededPatches(ItemPair<IDParam, GetPatchSignaturesParam> param, System.AsyncCallback c, object s);
	    System.Collections.Generic.List<PatchSignature> EndGetSupersededPatches(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginBlacklistPatches(BlacklistPatchParam param, System.AsyncCallback c, object s);
	    void EndBlacklistPatches(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginSetPatchPriority(SetPatchPriorityParam param, System.AsyncCallback c, object s);
	    void EndSetPatchPriority(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginGetPatchSettings(GetSettingsParam param, System.AsyncCallback c, object s);
	    GetPatchSettingsResult EndGetPatchSettings(System.IAsyncResult r);

	    /// <summary>
	    /// Patch settings follow the read and write settings pattern. GetSettingsParam returns
	    /// GetPatchSettingsResult, and ApplySettingsByIDParam&lt;PatchSettings&gt; writes them
	    /// back.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginApplyPatchSettings(ApplySettingsByIDParam<PatchSettings> param, System.AsyncCallback c, object s);
	    void EndApplyPatchSettings(System.IAsyncResult r);

	    /// <summary>
	    /// Deploy jobs can be added from a list of AddDeployJobsParam or from a single
	    /// AddDeployJobsByPatchIDParam. Detect jobs below have the same two forms, and all four
	    /// operations return nothing.
	    /// </summary>
	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginAddNewDeployJobs(System.Collections.Generic.List<AddDeployJobsParam> jobs, System.AsyncCallback c, object s);
	    void EndAddNewDeployJobs(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginAddDeployJobsByPatchID(AddDeployJobsByPatchIDParam param, System.AsyncCallback c, object s);
	    void EndAddDeployJobsByPatchID(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginAddNewDetectJobs(System.Collections.Generic.List<AddDetectJobsParam> jobs, System.AsyncCallback c, object s);
	    void EndAddNewDetectJobs(System.IAsyncResult r);

	    [System.ServiceModel.OperationContractAttribute(AsyncPattern=true)]
	    System.IAsyncResult BeginAddDetectJobsByPatchID(AddDetectJobsByPatchIDParam param, System.AsyncCallback c, object s);
	    void EndAddDetectJobsByPatchID(System.IAsyncResult r);
    }
}
