/*
 * Declares the WCF contract for protection features: monitor, e-mail, web and anti-spam settings,
 * client settings, per-feature whitelists, and switches that enable components or set update and
 * reboot behaviour for netgroups. Settings come in Get/Apply pairs: Get takes the netgroup ids
 * plus an optional selected id, and Apply takes a parameter object. Whitelist reads take tenant
 * ids, while whitelist deletes take policy ids, so the two kinds of id cannot be swapped.
 * Operations returning void are still request-reply, so callers wait for completion and receive
 * any fault.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection;
using System.Collections.Generic;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    /// <summary>
    /// ProtectionChannel is this contract's name on the wire, and it shares its namespace with the
    /// other admin channels.
    /// </summary>
    [ServiceContract(Namespace = "http://services.dalnolio.de/mms/admin", Name = "ProtectionChannel")]
    public interface IProtectionWcfController
    {
        /// <summary>
        /// The excludes arrive as one string next to a list of netgroup ids. Both parameter names
        /// become message element names, so renaming either one changes the request.
        /// </summary>
        [OperationContract(Name = "AddMonitorExclude")]
        void AddMonitorExclude(string excludes, List<int> netgroupIds);

        [OperationContract(Name = "AddProtectionWhitelist")]
        void AddProtectionWhitelist(AddProtectionWhitelistParam p);

        [OperationContract(Name = "ApplyAntiSpamSettings")]
        void ApplyAntiSpamSettings(AntiSpamSettingsParam param);

        [OperationContract(Name = "ApplyClientSettings")]
        void ApplyClientSettings(ApplyClientSettingsParam param);

        [OperationContract(Name = "ApplyEMailSettings")]
        void ApplyEMailSettings(ApplyEMailSettingsParam param);

        [OperationContract(Name = "ApplyMonitorSettings")]
        void ApplyMonitorSettings(ApplyMonitorSettingsParam param);

        [OperationContract(Name = "ApplyWebSettings")]
        void ApplyWebSettings(ApplyWebSettingsParam param);

        [OperationContract(Name = "ApplyWebWhitelistItems")]
        void ApplyWebWhitelistItems(ApplyWebWhitelistItemsParam param);

        /// <summary>
        /// All four Delete…WhitelistItems operations take policy ids, but their matching Get
        /// operations take nullable tenant ids.
        /// </summary>
        [OperationContract(Name = "DeleteAntiRansomwareWhitelistItems")]
        void DeleteAntiRansomwareWhitelistItems(List<int> policyIds);

        [OperationContract(Name = "DeleteBehaviorBlockerWhitelistItems")]
        void DeleteBehaviorBlockerWhitelistItems(List<int> policyIds);

        [OperationContract(Name = "DeleteBeastWhitelistItems")]
        void DeleteBeastWhitelistItems(List<int> policyIds);

        [OperationContract(Name = "DeleteExploitProtectionWhitelistItems")]
        void DeleteExploitProtectionWhitelistItems(List<int> policyIds);

        [OperationContract(Name = "EnableGuard")]
        void EnableGuard(List<int> netgroupIds);

        [OperationContract(Name = "EnableOutbreakShield")]
        void EnableOutbreakShield(List<int> netgroupIds);

        [OperationContract(Name = "EnableOutlookPlugin")]
        void EnableOutlookPlugin(List<int> netgroupIds);

        /// <summary>
        /// Elements of tenantIds are long?, so a request can carry null entries alongside real
        /// tenant ids.
        /// </summary>
        [OperationContract(Name = "GetAntiRansomwareWhitelistItems")]
        List<AntiRansomwareWhitelistItem> GetAntiRansomwareWhitelistItems(List<long?> tenantIds);

        [OperationContract(Name = "GetAntiSpamSettings")]
        GetAntiSpamSettingsResult GetAntiSpamSettings(List<int> netgroupIds, int? selectedId);

        [OperationContract(Name = "GetBehaviorBlockerWhitelistItems")]
        List<BehaviorBlockerWhitelistItem> GetBehaviorBlockerWhitelistItems(List<long?> tenantIds);

        [OperationContract(Name = "GetBeastWhitelistItems")]
        List<BeastWhitelistItem> GetBeastWhitelistItems(List<long?> tenantIds);

        [OperationContract(Name = "GetClientSettings")]
        GetClientSettingsResult GetClientSettings(List<int> netgroupIds, int? selectedId);

        [OperationContract(Name = "GetClientsSecurityStatus")]
        List<ClientSecurityStateResult> GetClientsSecurityStatus(List<int> netgroupIds);

        [OperationContract(Name = "GetEMailSettings")]
        GetEMailSettingsResult GetEMailSettings(List<int> netgroupIds, int? selectedId);

        [OperationContract(Name = "GetExploitProtectionWhitelistItems")]
        List<ExploitProtectionWhitelistItem> GetExploitProtectionWhitelistItems(List<long?> tenantIds);

        [OperationContract(Name = "GetMmsItems")]
        List<MmsItem> GetMmsItems();

        [OperationContract(Name = "GetMonitorSettings")]
        GetMonitorSettingsResult GetMonitorSettings(List<int> netgroupIds, int? selectedId);

        [OperationContract(Name = "GetPaginatorClientSettingsDataItems")]
        List<PaginatorClientSettingsDataItemsResult> GetPaginatorClientSettingsDataItems(List<int> netgroupIds);

        [OperationContract(Name = "GetRemoteScanServers")]
        RemoteScanServer[] GetRemoteScanServers();

        /// <summary>
        /// This takes int[] where its sibling Get operations take List&lt;int&gt;. The data
        /// contract serializer gives both the same array form, so clients send the same message
        /// either way.
        /// </summary>
        [OperationContract(Name = "GetWebSettings")]
        GetWebSettingsResult GetWebSettings(int[] netgroupIds, int? selectedId);

        [OperationContract(Name = "GetWebWhitelistItems")]
        List<WebWhitelistItem> GetWebWhitelistItems(List<long?> tenantIds);

        /// <summary>
        /// InsertBBWhitelistItem and InsertBeastWhitelistItem have the same name, hash and report
        /// id signature, and clients tell them apart only by the operation name.
        /// </summary>
        [OperationContract(Name = "InsertBBWhitelistItem")]
        void InsertBBWhitelistItem(string applicationName, string hash, int reportId);

        /// <summary>
        /// program and enable are two adjacent bools. Swapping them at a call site still compiles
        /// but changes the request.
        /// </summary>
        [OperationContract(Name = "SetAutoUpdate")]
        void SetAutoUpdate(List<int> netgroupIds, bool program, bool enable);

        /// <summary>
        /// rebootMode travels as a plain int, and no enum limits the values a client may send.
        /// </summary>
        [OperationContract(Name = "SetRebootMode")]
        void SetRebootMode(List<int> netgroupIds, int rebootMode);

        [OperationContract(Name = "InsertBeastWhitelistItem")]
        void InsertBeastWhitelistItem(string applicationName, string hash, int reportId);
    }
}
