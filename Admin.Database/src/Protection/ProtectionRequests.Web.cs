/*
 * Fans each web-protection request out to a set of servers and merges the replies for the admin
 * side. Every method builds one TaskParam per server, whose Action calls IProtectionWcfController,
 * and hands the whole list to RequestManager.Service.Execute. Reads convert or merge the
 * per-server results into the database-side types. GetWebSettings folds each server's settings
 * into one diff and combines their conflict flags and conflicting clients. The apply methods write
 * to the server log or auditing only when Execute returns at least one result.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Log;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using ClientExtendedParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ClientExtendedParam;
using GetWebSettingsResult = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.GetWebSettingsResult;
using WebSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings.WebSettings;
using WebWhitelistItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.WebWhitelistItem;
using ApplyWebWhitelistItemsParam = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ApplyWebWhitelistItemsParam;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Protection
{
    using Server = Dalnolio.AntiVirus.Business.Admin.Server;

    public sealed partial class ProtectionRequests : MmsRequestClient
    {
        /// <summary>
        /// Sends each server in p one delete call carrying that server's whitelist item IDs, so a
        /// list spanning several servers becomes several parallel tasks.
        /// </summary>
        public void DeleteAntiRansomwareWhitelistItems(IDsParam p)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController>>();
            foreach (var i in p)
            {
                var t = new TaskParam<IProtectionWcfController>
                {
                    Server = i.ServerName,
                    Action = s => s.DeleteAntiRansomwareWhitelistItems(i.IDs)
                };
                taskParams.Add(t);
            }

            RequestManager.Service.Execute(taskParams);
        }

        /// <summary>
        /// Collects web settings from every server in AllItems and merges them into one result that
        /// reports conflicts across all of them.
        /// </summary>
        public GetWebSettingsResult GetWebSettings(GetSettingsParam param)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController, Server.Infrastructure.Contracts.Protection.GetWebSettingsResult>>();
            // An ID of 0 means no item is selected and is passed on as null. A selected ID of 17
            // goes through as 17, and 0 goes through as null.
            var selectedId = (param.SelectedItem.ID != 0) ? param.SelectedItem.ID : (int?)null;
            foreach (var i in param.AllItems)
            {
                var t = new TaskParam<IProtectionWcfController, Server.Infrastructure.Contracts.Protection.GetWebSettingsResult>
                {
                    Server = i.ServerName,
                    Action = s => s.GetWebSettings(i.IDs.ToArray(), selectedId)
                };
                taskParams.Add(t);
            }

            var result = RequestManager.Service.Execute(taskParams);
            // diff starts as null and is threaded through ObjectComparer.UpdateDiff once per
            // server, so the final value depends on every reply, not only the last one.
            object diff = null;
            var settingsWithDiff = new GetWebSettingsResult
            {
                SettingsApplied = true,
                ConflictingClients = new List<DiffNetgroupItem>()
            };
            foreach (var wsr in result)
            {
                var webSettings = wsr.Value.Settings;
                // Copies the server contract's settings into the database WebSettings type, so the
                // diff compares objects of one type.
                var webSettingsWithDiff = new WebSettings
                {
                    AVAuditSizeLimitSize = webSettings.AVAuditSizeLimitSize,
                    EnableBankGuard = webSettings.EnableBankGuard,
                    WebExtensionEnabled = webSettings.WebExtensionEnabled,
                    HasWebExtensionCapability = webSettings.HasWebExtensionCapability,
                    HttpPort = webSettings.HttpPort,
                    UseWebContent = webSettings.UseWebContent,
                    UseWebTime = webSettings.UseWebTime,
                    ClientExtendedSettings = new ClientExtendedParam
                    {
                        AuditHttp = webSettings.ClientExtendedParam.AuditHttp,
                        AVAuditSizeLimit = webSettings.ClientExtendedParam.AVAuditSizeLimit,
                        AvoidTimeout = webSettings.ClientExtendedParam.AvoidTimeout
                    }
                };
                diff = ObjectComparer.UpdateDiff(diff, webSettingsWithDiff, true);

                var diffSettings = wsr.Value.ConflictSettings;
                // The conflict flags are combined only when the selected item names a server.
                // Otherwise they keep their default false.
                if (!string.IsNullOrEmpty(param.SelectedItem.ServerName))
                {
                    // OR-ing means a flag ends up true as soon as any one server reports that
                    // conflict.
                    settingsWithDiff.EnableBankGuardConflict |= diffSettings.EnableBankGuardConflict;
                    settingsWithDiff.WebExtensionEnabledConflict |= diffSettings.WebExtensionEnabledConflict;
                    settingsWithDiff.HttpPortConflict |= diffSettings.HttpPortConflict;
                    settingsWithDiff.AVAuditSizeLimitSizeConflict |= diffSettings.AVAuditSizeLimitSizeConflict;
                    settingsWithDiff.AccessControlEnabledConflict |= diffSettings.AccessControlEnabledConflict;
                    settingsWithDiff.ContentControlEnabledConflict |= diffSettings.ContentControlEnabledConflict;
                    settingsWithDiff.HttpScanEnabledConflict |= diffSettings.HttpScanEnabledConflict;
                    settingsWithDiff.HttpAvoidTimeoutConflict |= diffSettings.HttpAvoidTimeoutConflict;
                    settingsWithDiff.HttpAVScanSizeLimitConflict |= diffSettings.HttpAVScanSizeLimitConflict;
                }
                settingsWithDiff.SettingsApplied &= diffSettings.SettingsApplied;
                // Appends this server's conflicting clients, each converted with wsr.Server so it
                // keeps its origin. A null list adds nothing.
                settingsWithDiff.ConflictingClients = settingsWithDiff.ConflictingClients.Concat(wsr.Value?.ConflictClients?.Select(item => DiffNetgroupItem.Convert(item, wsr.Server)) ?? Enumerable.Empty<DiffNetgroupItem>()).ToList();
            }

            // The as cast gives null if the merged diff is not a WebSettings.
            settingsWithDiff.Settings = diff as WebSettings;
            return settingsWithDiff;
        }

        /// <summary>
        /// Pushes one shared WebSettings payload to the netgroup IDs on each server. Only the IDs
        /// differ between tasks.
        /// </summary>
        public void ApplyWebSettings(NetgroupIDSettingsContainer<WebSettingsWithAuditing> param)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController>>();
            foreach (var i in param.NetgroupIDs)
            {
                var t = new TaskParam<IProtectionWcfController>
                {
                    Server = i.ServerName,
                    Action = s => s.ApplyWebSettings(new ApplyWebSettingsParam
                    {
                        NetgroupIds = i.IDs,
                        PayLoad = new Server.Infrastructure.Contracts.Protection.WebSettings
                        {
                            AVAuditSizeLimitSize = param.Param.WebSettings.AVAuditSizeLimitSize,
                            EnableBankGuard = param.Param.WebSettings.EnableBankGuard,
                            WebExtensionEnabled = param.Param.WebSettings.WebExtensionEnabled,
                            HasWebExtensionCapability = param.Param.WebSettings.HasWebExtensionCapability,
                            HttpPort = param.Param.WebSettings.HttpPort,
                            UseWebContent = param.Param.WebSettings.UseWebContent,
                            UseWebTime = param.Param.WebSettings.UseWebTime,
                            ClientExtendedParam = param.Param.WebSettings.ClientExtendedSettings != null ? CreateClientExtededSettings(param.Param.WebSettings.ClientExtendedSettings) : null
                        }
                    })
                };
                taskParams.Add(t);
            }

            // The change is logged only when Execute returns at least one result. An empty result
            // writes no log entry.
            if (RequestManager.Service.Execute(taskParams).Count > 0)
            {
                LogChangesIntoServerLog(param.NetgroupIDs, param.Param);
            }
        }

        /// <summary>
        /// Each pair sends its Collection to the server named in Item. The lists that come back are
        /// flattened into one list.
        /// </summary>
        public List<WebWhitelistItem> GetWebWhitelistItems(List<CollectionItemPair<long?, string>> tenantIds)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController, List<Server.Infrastructure.Contracts.Protection.WebWhitelistItem>>>();
            foreach (var tenantId in tenantIds)
            {
                var t = new TaskParam<IProtectionWcfController, List<Server.Infrastructure.Contracts.Protection.WebWhitelistItem>>
                {
                    Server = tenantId.Item,
                    Action = s => s.GetWebWhitelistItems(tenantId.Collection)
                };
                taskParams.Add(t);
            }

            // SelectMany pairs each returned item with its task result t, so ServerName records
            // which server the item came from. Empty server lists add nothing.
            return RequestManager.Service.Execute(taskParams).SelectMany(t => t.Value, (t, item) => new WebWhitelistItem
            {
                Description = item.Description,
                DateAdded = item.DateAdded,
                ServerName = t.Server,
                ID = item.ID,
                Url = item.Url,
                TenantId = item.TenantId
            }).ToList();
        }

        /// <summary>
        /// For each named server, sends that server's own add, delete and update batches, read
        /// through the param[server] indexer.
        /// </summary>
        public void ApplyWebWhitelistItems(Infrastructure.Settings.ApplyWebWhitelistItemsParamWithAuditing paramWithAuditing)
        {
            var taskParams = new List<TaskParam<IProtectionWcfController>>();
            var param = paramWithAuditing.ApplyWebWhitelistItemsParam;
            foreach (var server in param.ServerNames)
            {
                var t = new TaskParam<IProtectionWcfController>
                {
                    Server = server,
                    Action = s => s.ApplyWebWhitelistItems(new ApplyWebWhitelistItemsParam
                    {
                        AddWebWhitelistItems = param[server].AddWebWhitelistItems.Select(CreateWebWhiteListItem).ToList(),
                        DeleteWebWhitelistItems = param[server].DeleteWebWhitelistItems.Select(CreateWebWhiteListItem).ToList(),
                        UpdateWebWhitelistItems = param[server].UpdateWebWhitelistItems.Select(CreateWebWhiteListItem).ToList()
                    })
                };
                taskParams.Add(t);
            }

            // Each auditing entry from GetAuditingData is written separately, and only when
            // Execute returned at least one result.
            if (RequestManager.Service.Execute(taskParams).Count > 0)
            {
                foreach (var auditingData in paramWithAuditing.GetAuditingData())
                {
                    PutAuditingIntoServerLog(auditingData);
                }
            }
        }
    }
}
