/*
 * Sends Exchange admin requests to the server that owns each set of netgroup IDs and merges the
 * answers into one result for the caller. Each request goes through the base class's
 * RequestManager.Service. Most methods build one TaskParam per server, or per ID, pairing a server
 * name with a call on IExchangeWcfController, and run the whole list in one Execute call. They
 * then fold the per-server values: yes/no flags are combined with AND or ANY, conflict flags with
 * OR, and settings objects through ObjectComparer.UpdateDiff. The Apply methods send the same
 * converted settings to every listed server and return nothing.
 */
using System.Collections.Generic;
using System.Linq;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using ExchangeContracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Exchange
{
    /// <summary>
    /// Holds no state of its own; every method reaches the servers through the RequestManager
    /// passed to the base constructor.
    /// </summary>
    public sealed class ExchangeRequests : MmsRequestClient
    {
        public ExchangeRequests(RequestManager requestManager) : base(requestManager) { }

        /// <summary>
        /// Unlike the other multi-server methods, this runs one Execute call per server entry, in
        /// sequence, and appends each server's results in the order the entries are enumerated.
        /// </summary>
        public List<GetExchangeMailboxResult> GetExchangeMailboxes(IDsParam idsParam)
        {
            var result = new List<GetExchangeMailboxResult>();
            // A null parameter yields an empty list instead of a request.
            if (idsParam == null)
                return result;
            foreach (var ids in idsParam)
            {
                var param = new BrowseExchangeFilesParam
                {
                    NetgroupIds = ids.IDs,
                    Type = (int)ExchangeFilesType.MailBoxes,
                };
                var taskResult = RequestManager.Service.Execute<IExchangeWcfController, List<BrowseExchangeFilesResult>>(ids.ServerName, s =>
                   s.BrowseExchangeFiles(param));
                // A browse that reached FINISHED with a non-Success error keeps only the error and
                // drops Items and MachineName. Any other result, including an unfinished one or a
                // finished success, keeps all three fields. For example, a finished result whose
                // error is not Success becomes an entry with just Error set.
                result.AddRange(taskResult.Value.Select(i => i.State == (int)TabClientBrowsefilestate.FINISHED && i.Error != BrowseClientResultError.Success
                    ? new GetExchangeMailboxResult
                    {
                        Error = i.Error
                    }
                    : new GetExchangeMailboxResult
                    {
                        Error = i.Error,
                        Items = i.Items,
                        MachineName = i.MachineName
                    }));
            }
            return result;
        }
        /// <summary>
        /// Browses a single netgroup on a single server and reads only the first returned result.
        /// </summary>
        public List<string> GetExchangePublicFolders(IDParam param)
        {
            var actionParam = new BrowseExchangeFilesParam
            {
                NetgroupIds = new List<int> { param.ID },
                Type = (int)ExchangeFilesType.PublicFolders,
            };
            var taskResult = RequestManager.Service.Execute<IExchangeWcfController, List<BrowseExchangeFilesResult>>(param.ServerName, s =>
                   s.BrowseExchangeFiles(actionParam));
            // A null Items list becomes an empty list, so callers never see null.
            return taskResult.Value[0].Items ?? new List<string>();
        }
        /// <summary>
        /// Returns true or false only when every server reports the same value. Null means the
        /// servers disagree, or at least one of them reported null.
        /// </summary>
        public bool? IsAntiSpamEnabled(IDsParam param)
        {
            var list = new List<TaskParam<IExchangeWcfController, bool?>>();
            foreach (var ef in param)
            {
                var tp = new TaskParam<IExchangeWcfController, bool?
                   >
                   {
                       Server = ef.ServerName,
                       Action = s => s.IsAntiSpamEnabled(ef.IDs)
                   };
                list.Add(tp);
            }
            var result = RequestManager.Service.Execute<IExchangeWcfController, bool?>(list);
            // Null here doubles as "not yet set" and "undecided". An empty parameter or an empty
            // result list therefore returns null.
            bool? isAntiSpamEnabled = null;
            for (int i = 0; i < result.Count; i++)
            {
                var enabled = result[i].Value;
                if (isAntiSpamEnabled == null)
                    isAntiSpamEnabled = enabled;
                else if (isAntiSpamEnabled != enabled)
                    isAntiSpamEnabled = null;
                // Stops at the first null. For [true, false], the second pass turns the value back
                // to null and returns. For [true, true], the loop ends and returns true.
                if (isAntiSpamEnabled == null)
                    return null;
            }
            return isAntiSpamEnabled;
        }
        public bool GetIsCloseGapExchangeClientsOnly(IDsParam netgroupIDs)
        {
            // With no netgroups there is nothing to ask about, and the answer defaults to true.
            if (netgroupIDs == null || netgroupIDs.Any() == false)
                return true;
            var list = new List<TaskParam<IExchangeWcfController, bool>>();
            foreach (var ids in netgroupIDs)
            {
                var tp = new TaskParam<IExchangeWcfController, bool
                   >
                   {
                       Server = ids.ServerName,
                       Action = s => s.GetIsCloseGapExchangeClientsOnly(UpdateType.Exchange, ids.IDs)
                   };
                list.Add(tp);
            }
            // True as soon as any server reports true for its netgroups.
            return RequestManager.Service.Execute<IExchangeWcfController, bool>(list).Any(item => item.Value);
        }
        public bool IsExchangeScanJobEnabled(IDsParam netgroupsParam)
        {
            var list = new List<TaskParam<IExchangeWcfController, bool>>();
            // Builds one task per netgroup ID rather than one per server, so each ID's capability
            // is checked separately on its own server.
            foreach (var param in netgroupsParam.IDs)
            {
                list.AddRange(param.IDs.Select(Id => new TaskParam<IExchangeWcfController, bool>
                {
                    Server = param.ServerName,
                    Action = s => s.HasCapability(Id, TabExchangesettings.Capabilities.SupportsExchangeScanJob),
                }));
            }
            // True if any single netgroup supports the scan job. An empty list gives false.
            return RequestManager.Service.Execute<IExchangeWcfController, bool>(list).Exists(item => item.Value);
        }
        /// <summary>
        /// Gathers Exchange settings from every server in AllItems and reduces them to one view:
        /// the common settings, whether all servers are close-gap only, the merged conflict flags
        /// and the conflicting clients.
        /// </summary>
        public Infrastructure.Exchange.GetExchangeSettingsResult GetExchangeSettings(GetSettingsParam param)
        {
            var list = new List<TaskParam<IExchangeWcfController, ExchangeContracts.GetExchangeSettingsResult>>();
            foreach (var n in param.AllItems)
            {
                var tp = new TaskParam<IExchangeWcfController, ExchangeContracts.GetExchangeSettingsResult
                   >
                   {
                       Server = n.ServerName,
                       Action = s =>
                       {
                           // Only the server whose name matches the selected item, compared with
                           // EqualsI, receives the selected ID. Every other server is queried with
                           // null.
                           return n.ServerName.EqualsI(param.SelectedItem.ServerName) == false ?
                                    s.GetExchangeSettings(n.IDs, null) :
                                    s.GetExchangeSettings(n.IDs, param.SelectedItem.ID);
                       },
                   };
                list.Add(tp);
            }
            var results = RequestManager.Service.Execute<IExchangeWcfController, ExchangeContracts.GetExchangeSettingsResult>(list);
            // sdiff holds the running result of UpdateDiff across servers and starts as null
            // before the first one.
            object sdiff = null;
            // Starts true so the AND across results is true only when every server is close-gap.
            // With no results it stays true.
            bool isCloseGap = true;
            var conflictClient = new List<DiffNetgroupItem>();
            var result = new Infrastructure.Exchange.GetExchangeSettingsResult();
            var conflictSetting = new Infrastructure.Exchange.ExchangeConflictSettings();
            foreach (var r in results)
            {
                var setting = Infrastructure.Exchange.ExchangeSettings.Convert(r.Value);
                isCloseGap = isCloseGap && r.Value.IsCloseGap;
                sdiff = ObjectComparer.UpdateDiff(sdiff, setting);
                // Conflict flags are merged only when the selected item names a server. Otherwise
                // conflictSetting keeps its freshly constructed values.
                if (string.IsNullOrEmpty(param.SelectedItem.ServerName) == false)
                {
                    var cs = r.Value.ConflictSettings;
                    // OR-ing means a conflict reported by any one server marks the field as
                    // conflicting in the merged result.
                    conflictSetting.AutoUpdateProgramDataConflict |= cs.AutoUpdateProgramDataConflict;
                    conflictSetting.AutoUpdateSigsConflict |= cs.AutoUpdateSigsConflict;
                    conflictSetting.EnableOnAccessScanConflict |= cs.EnableOnAccessScanConflict;
                    conflictSetting.UseEnginesConflict |= cs.UseEnginesConflict;
                    conflictSetting.ActionOnVirusConflict |= cs.ActionOnVirusConflict;
                    conflictSetting.FileTypeConflict |= cs.FileTypeConflict;
                    conflictSetting.UseHeuristicConflict |= cs.UseHeuristicConflict;
                    conflictSetting.ScanArchivesConflict |= cs.ScanArchivesConflict;
                    conflictSetting.ProxySettingsConflict |= cs.ProxySettingsConflict;
                }
                // Each conflicting client is tagged with the server it came from. A null result or
                // null client list adds nothing.
                conflictClient.AddRange(r.Value?.ConflictClients?.Select(item => DiffNetgroupItem.Convert(item, r.Server)).ToList() ?? new List<DiffNetgroupItem>());
            }
            // With no results sdiff is still null, so Settings is null here. The anti-spam variant
            // falls back to defaults instead.
            result.Settings = sdiff as Infrastructure.Exchange.ExchangeSettings;
            result.IsCloseGapOnly = isCloseGap;
            result.ConflictClients = conflictClient;
            result.ConflictSettings = conflictSetting;
            return result;
        }
        /// <summary>
        /// Applies one settings object to every server in netgroupIDs through a single Execute
        /// call.
        /// </summary>
        public void ApplyExchangeSettings(IDsParam netgroupIDs, Infrastructure.Exchange.ExchangeSettings settings)
        {
            var list = new List<TaskParam<IExchangeWcfController>>();
            foreach (var n in netgroupIDs)
            {
                var tp = new TaskParam<IExchangeWcfController
                   >
                   {
                       Server = n.ServerName,
                       Action = s =>
                       {
                          // Convert runs inside each lambda, so the settings are converted once
                          // per server call.
                          s.ApplyExchangeSettings(n.IDs, settings.Convert());
                       }
                   };
                list.Add(tp);
            }
            RequestManager.Service.Execute<IExchangeWcfController>(list);
        }
        /// <summary>
        /// Unlike GetExchangeSettings, the selected ID is sent to every server, whichever server
        /// owns it.
        /// </summary>
        public Infrastructure.Exchange.GetExchangeAntiSpamSettingsResult GetExchangeAntiSpamSettings(IDsParam netgroupIds, IDParam selectedId)
        {
            var list = new List<TaskParam<IExchangeWcfController, ExchangeContracts.GetExchangeAntiSpamSettingsResult>>();
            foreach (var n in netgroupIds)
            {
                var tp = new TaskParam<IExchangeWcfController, ExchangeContracts.GetExchangeAntiSpamSettingsResult
                   >
                   {
                       Server = n.ServerName,
                       Action = s => s.GetExchangeAntiSpamSettings(n.IDs, selectedId.ID)
                   };
                list.Add(tp);
            }
            var results = RequestManager.Service.Execute<IExchangeWcfController, ExchangeContracts.GetExchangeAntiSpamSettingsResult>(list);
            object sdiff = null;
            var conflict = new Infrastructure.Exchange.GetExchangeAntiSpamSettingsResult
            {
                Settings = new Infrastructure.Exchange.AntiSpamSettings(),
                ConflictSettings = new Infrastructure.Exchange.AntiSpamConflictSettings(),
                ConflictingClients = new List<DiffNetgroupItem>()
            };
            foreach (var taskResult in results)
            {
                var setting = taskResult.Value.Settings;
                // Copies each server's contract settings into the infrastructure type. List
                // entries keep only their Entry text, and the nullable actions are cast to
                // TabExchangefilteraction.ActionType while null is kept.
                var all = new Infrastructure.Exchange.AntiSpamSettings
                {
                    Enabled = setting.Enabled,
                    UseBlacklist = setting.UseBlacklist,
                    UseWhitelist = setting.UseWhitelist,
                    BlacklistItems = setting.BlacklistItems.Select(e => new Infrastructure.AntiSpamListItem
                    {
                        Entry = e.Entry
                    }).ToList(),
                    WhitelistItems = setting.WhitelistItems.Select(e => new Infrastructure.AntiSpamListItem
                    {
                        Entry = e.Entry
                    }).ToList(),
                    HighProbAction = setting.HighProbAction == null ? null : (TabExchangefilteraction.ActionType?)setting.HighProbAction,
                    HighProbCreateReports = setting.HighProbCreateReports,
                    SpamWarningBodyHigh = setting.SpamWarningBodyHigh,
                    SpamWarningSubjectHigh = setting.SpamWarningSubjectHigh,
                    MediumProbAction = setting.MediumProbAction == null ? null : (TabExchangefilteraction.ActionType?)setting.MediumProbAction,
                    MediumProbCreateReports = setting.MediumProbCreateReports,
                    SpamWarningBodyMedium = setting.SpamWarningBodyMedium,
                    SpamWarningSubjectMedium = setting.SpamWarningSubjectMedium,
                    LowProbAction = setting.LowProbAction == null ? null : (TabExchangefilteraction.ActionType?)setting.LowProbAction,
                    LowProbCreateReports = setting.LowProbCreateReports,
                    SpamWarningBodyLow = setting.SpamWarningBodyLow,
                    SpamWarningSubjectLow = setting.SpamWarningSubjectLow,
                };
                var cs = taskResult.Value.ConflictSettings;
                // As with the general settings, conflict flags are OR-ed only when the selected ID
                // names a server.
                if (string.IsNullOrEmpty(selectedId.ServerName) == false)
                {
                    conflict.ConflictSettings.Enabled |= cs.Enabled;
                    conflict.ConflictSettings.UseBlacklist |= cs.UseBlacklist;
                    conflict.ConflictSettings.UseWhitelist |= cs.UseWhitelist;
                    conflict.ConflictSettings.BlacklistItems |= cs.BlacklistItems;
                    conflict.ConflictSettings.WhitelistItems |= cs.WhitelistItems;
                    conflict.ConflictSettings.HighProbAction |= cs.HighProbAction;
                    conflict.ConflictSettings.HighProbCreateReports |= cs.HighProbCreateReports;
                    conflict.ConflictSettings.SpamWarningBodyHigh |= cs.SpamWarningBodyHigh;
                    conflict.ConflictSettings.SpamWarningSubjectHigh |= cs.SpamWarningSubjectHigh;
                    conflict.ConflictSettings.MediumProbAction |= cs.MediumProbAction;
                    conflict.ConflictSettings.MediumProbCreateReports |= cs.MediumProbCreateReports;
                    conflict.ConflictSettings.SpamWarningBodyMedium |= cs.SpamWarningBodyMedium;
                    conflict.ConflictSettings.SpamWarningSubjectMedium |= cs.SpamWarningSubjectMedium;
                    conflict.ConflictSettings.LowProbAction |= cs.LowProbAction;
                    conflict.ConflictSettings.LowProbCreateReports |= cs.LowProbCreateReports;
                    conflict.ConflictSettings.SpamWarningBodyLow |= cs.SpamWarningBodyLow;
                    conflict.ConflictSettings.SpamWarningSubjectLow |= cs.SpamWarningSubjectLow;
                }
                // Concat rebuilds the client list on each pass, tagging every client with the
                // server that reported it.
                conflict.ConflictingClients = conflict.ConflictingClients.Concat(taskResult.Value?.ConflictingClients?.Select(item => DiffNetgroupItem.Convert(item, taskResult.Server)).ToList() ?? new List<DiffNetgroupItem>()).ToList();
                // The diff is fed the copied infrastructure object, so it works on the converted
                // types rather than the contract types.
                sdiff = ObjectComparer.UpdateDiff(sdiff, all);
            }
            var settings = (sdiff as Infrastructure.Exchange.AntiSpamSettings);
            // When no server answered, sdiff is null and the defaults from GetDefault are returned
            // in place of null settings.
            conflict.Settings = settings ?? Infrastructure.Exchange.AntiSpamSettings.GetDefault();
            return conflict;
        }
        /// <summary>
        /// Sends the payload to each server for its netgroup IDs; the payload is converted inside
        /// each server's call.
        /// </summary>
        public void ApplyExchangeAntiSpamSettings(ApplySettingsByIDParam<Infrastructure.Exchange.AntiSpamSettings> param)
        {
            var list = new List<TaskParam<IExchangeWcfController>>();
            foreach (var n in param.NetgroupIDs)
            {
                var tp = new TaskParam<IExchangeWcfController
                   >
                   {
                       Server = n.ServerName,
                       Action = s =>
                       {
                           s.ApplyExchangeAntiSpamSettings(n.IDs, param.PayLoad.Convert());
                       }
                   };
                list.Add(tp);
            }
            RequestManager.Service.Execute<IExchangeWcfController>(list);
        }

        public Infrastructure.Exchange.GetExchangeMobileSettingsResult GetMobileExchangeSettings(IDParam netgroupId)
        {
            // A single netgroup on a single server, so no merging is needed.
            var queryResult = RequestManager.Service.Execute(netgroupId.ServerName, (IExchangeWcfController s) => s.GetMobileExchangeSettings(netgroupId.ID));
            // The original IDParam is passed to Convert together with the server's answer.
            return Infrastructure.Exchange.GetExchangeMobileSettingsResult.Convert(netgroupId, queryResult.Value);
        }
    }
}
