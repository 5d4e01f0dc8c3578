/*
 * Gathers real-time monitor settings for a set of clients spread over several servers and merges
 * them into one result. One task is built per server entry and all tasks are handed to the request
 * manager, which returns one task result per answering server. Each result's settings are copied
 * from the server contract types into local MonitorSettings, and the summary flags are combined
 * with AND or OR. Conflicting clients from all servers are collected into one list. The per-server
 * settings are folded through ObjectComparer.UpdateDiff, with defaults used when nothing was
 * folded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientextended;
using ServerGetMonitorSettingsResult = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.GetMonitorSettingsResult;
using ServerMonitorSettings = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.MonitorSettings;
using ServerMonitorConflictSettings = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.MonitorConflictSettings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Protection
{
    public sealed partial class ProtectionRequests
        : MmsRequestClient
    {
        /// <summary>
        /// Builds the merged monitor settings for every item in param.AllItems, using
        /// param.SelectedItem to decide which server receives the selected ID and whether conflict
        /// flags are merged at all.
        /// </summary>
        public GetMonitorSettingsResult GetMonitorSettings(GetSettingsParam param)
        {
            // Holds one task per entry in param.AllItems, each bound to that entry's server.
            var requestParams = new List<TaskParam<IProtectionWcfController, ServerGetMonitorSettingsResult>>();

            // Each entry carries a server name and the IDs that live on that server.
            foreach (IDsParamElem item in param.AllItems)
            {
                // The lambda captures the loop variable item; since C# 5 a foreach variable is
                // fresh on each pass, so every task keeps its own server name and IDs. Only the
                // task whose server name matches the selected item's server, compared through
                // EqualsI, sends the selected ID; every other server gets null. For example, with
                // servers A and B and a selected item on B, A receives (A's IDs, null) and B
                // receives (B's IDs, selected ID).
                var taskParam = new TaskParam<IProtectionWcfController, ServerGetMonitorSettingsResult>
                {
                    Server = item.ServerName,
                    Action = s => item.ServerName.EqualsI(param.SelectedItem.ServerName)
                        ? s.GetMonitorSettings(item.IDs, param.SelectedItem.ID)
                        : s.GetMonitorSettings(item.IDs, null)
                };
                requestParams.Add(taskParam);
            }

            // The returned list holds one TaskResult per answering server; each carries the
            // server's Value and the Server name used later for the conflicting clients.
            List<TaskResult<ServerGetMonitorSettingsResult>> taskResults = RequestManager.Service.Execute(requestParams);
            // Accumulator for the UpdateDiff fold below; it stays null when no task result comes
            // back.
            object serverDiffSettings = null;
            // SettingsApplied starts true so the AND below is true only if every server reports
            // true; with no results it stays true. ConflictingClients starts empty so the first
            // Concat has a list to extend.
            var result = new GetMonitorSettingsResult
            {
                SettingsApplied = true, 
                ConflictingClients = new List<DiffNetgroupItem>()
            };
            foreach (TaskResult<ServerGetMonitorSettingsResult> taskResult in taskResults)
            {
                // Value and its Settings are read without a null check, so each task result must
                // carry both.
                ServerMonitorSettings transmissionMonitorSettings = taskResult.Value.Settings;

                // Copies every field from the contract type, casting each contract enum to the
                // matching nullable local enum. These casts keep the numeric value, so both enum
                // types must use the same underlying values. MonitorExcludes starts empty and is
                // filled further down.
                var actualFileTypeSettingsCache = new MonitorSettings
                {
                    ActionOnInfectedArchive = (GuardParamActionArchiveType?)transmissionMonitorSettings.ActionOnInfectedArchive,
                    ActionOnVirus = (GuardParamActionType?)transmissionMonitorSettings.ActionOnVirus,
                    AlertUserOnVirus = transmissionMonitorSettings.AlertUserOnVirus,
                    Enabled = transmissionMonitorSettings.Enabled,
                    Engines = (GuardParamEngineType?)transmissionMonitorSettings.Engines,
                    FileTypes = (FileTypeParam?)transmissionMonitorSettings.FileTypes,
                    ScanArchives = transmissionMonitorSettings.ScanArchives,
                    ScanDialerSpywareRiskware = transmissionMonitorSettings.ScanDialerSpywareRiskware,
                    ScanEmailArchives = transmissionMonitorSettings.ScanEmailArchives,
                    EnableExploitProtection = transmissionMonitorSettings.EnableExploitProtection,
                    NotifyUserOnExploit = transmissionMonitorSettings.NotifyUserOnExploit,
                    ActionOnExploit = (ExploitAction?)transmissionMonitorSettings.ActionOnExploit,
                    ScanMbrOnMediumChange = transmissionMonitorSettings.ScanMbrOnMediumChange,
                    ScanMbrOnStartUp = transmissionMonitorSettings.ScanMbrOnStartUp,
                    ScanMode = (GuardParamScanMode?)transmissionMonitorSettings.ScanMode,
                    ScanNetworkAccess = transmissionMonitorSettings.ScanNetworkAccess,
                    ScanOnWrite = transmissionMonitorSettings.ScanOnWrite,
                    UseHeuristic = transmissionMonitorSettings.UseHeuristic,
                    TrayIconMode = (TrayIconModeType?)transmissionMonitorSettings.TrayIconMode,
                    UserMayChangeEMail = transmissionMonitorSettings.UserMayChangeEMail,
                    UserMayChangeGuard = transmissionMonitorSettings.UserMayChangeGuard,
                    UserMayChangeWeb = transmissionMonitorSettings.UserMayChangeWeb,
                    MonitorFileLimit = transmissionMonitorSettings.MonitorFileLimit,
                    MonitorArchiveLimit = transmissionMonitorSettings.MonitorArchiveLimit,
                    HasBeastCapability = transmissionMonitorSettings.HasBeastCapability,
                    HasAmsiCapability = transmissionMonitorSettings.HasAmsiCapability,
                    BehaviourBlockerAction = (BehaviourBlockerActionType?)transmissionMonitorSettings.BehaviourBlockerAction,
                    BehaviourBlockerEnabled = transmissionMonitorSettings.BehaviourBlockerEnabled,
                    BeastAction = (BeastActionType?)transmissionMonitorSettings.BeastAction,
                    BeastEnabled = transmissionMonitorSettings.BeastEnabled,
                    BeastAutoWhiteListEnabled = transmissionMonitorSettings.BeastAutoWhiteListEnabled,
                    BeastAutoWhiteListEnabled_DateTime = transmissionMonitorSettings.BeastAutoWhiteListEnabled_DateTime,
                    NotifyUserOnBeastDetection = transmissionMonitorSettings.NotifyUserOnBeastDetection,
                    KeyboardGuardEnabled = transmissionMonitorSettings.KeyboardGuardEnabled,
                    EnableAntiRansomware = transmissionMonitorSettings.EnableAntiRansomware,
                    ActionOnRansomware = (AntiRansomwareAction?)transmissionMonitorSettings.ActionOnRansomware,
                    NotifyUserOnRansomware = transmissionMonitorSettings.NotifyUserOnRansomware,
                    MonitorExcludes = new List<ExcludeItem>(),
                    DeepRayEnabled = transmissionMonitorSettings.DeepRayEnabled,
                    NotifyUserOnDeepRayDetection = transmissionMonitorSettings.NotifyUserOnDeepRayDetection,
                    AmsiEnabled = transmissionMonitorSettings.AmsiEnabled,
                    AmsiNotifyUserEnabled = transmissionMonitorSettings.AmsiNotifyUserEnabled,
                };

                // AND means one server reporting false makes the whole result false, e.g. true
                // then false gives false. The two OR lines make their flags true if any server
                // reports true.
                result.SettingsApplied &= transmissionMonitorSettings.SettingsApplied;
                result.ContainsCloseGapClient |= transmissionMonitorSettings.ContainsCloseGapClient;
                result.AppCtrlEnabled |= transmissionMonitorSettings.AppCtrlEnabled;

                // The conflict flags from this server describe fields whose values differ among
                // the clients that server asked about.
                ServerMonitorConflictSettings conflict = taskResult.Value.ConflictSettings;

                // Conflict flags are merged only when the selected item names a server; otherwise
                // every conflict flag on the result keeps its initial value. Each OR marks a field
                // as conflicting if any server reported a conflict for it.
                if (!String.IsNullOrEmpty(param.SelectedItem.ServerName))
                {
                    result.MonitorEnabledConflict |= conflict.MonitorEnabledConflict;
                    result.UseHeuristicConflict |= conflict.UseHeuristicConflict;
                    result.ScanArchivesConflict |= conflict.ScanArchivesConflict;
                    result.ScanModeConflict |= conflict.ScanModeConflict;
                    result.FileTypesConflict |= conflict.FileTypesConflict;
                    result.ActionOnVirusConflict |= conflict.ActionOnVirusConflict;
                    result.ScanEMailArchivesConflict |= conflict.ScanEMailArchivesConflict;
                    result.UserMayChangeMonitorOptionsConflict |= conflict.UserMayChangeMonitorOptionsConflict;
                    result.NotifyUserOnInfectionConflict |= conflict.NotifyUserOnInfectionConflict;
                    result.EngineTypeConflict |= conflict.EngineTypeConflict;
                    result.TrayModeConflict |= conflict.TrayModeConflict;
                    result.CheckSystemAreaOnStartConflict |= conflict.CheckSystemAreaOnStartConflict;
                    result.CheckSystemAreaOnMediaChangeConflict |= conflict.CheckSystemAreaOnMediaChangeConflict;
                    result.ActionOnInfectedArchiveConflict |= conflict.ActionOnInfectedArchiveConflict;
                    result.CheckNetworkAccessConflict |= conflict.CheckNetworkAccessConflict;
                    result.ScanDialerSpywareRiskwareConflict |= conflict.ScanDialerSpywareRiskwareConflict;
                    result.UserMayChangeEMailOptionsConflict |= conflict.UserMayChangeEMailOptionsConflict;
                    result.UserMayChangeWebOptionsConflict |= conflict.UserMayChangeWebOptionsConflict;
                    result.MonitorArchiveLimitConflict |= conflict.MonitorArchiveLimitConflict;
                    result.MonitorFileLimitConflict |= conflict.MonitorFileLimitConflict;
                    result.KeyboardGuardEnabledConflict |= conflict.KeyboardGuardEnabledConflict;
                    result.BehaviourBlockerEnabledConflict |= conflict.BehaviourBlockerEnabledConflict;
                    result.BehaviourBlockerActionConflict |= conflict.BehaviourBlockerActionConflict;
                    result.BeastEnabledConflict |= conflict.BeastEnabledConflict;
                    result.BeastAutoWhiteListEnabledConflict |= conflict.BeastAutoWhiteListEnabledConflict;
                    result.BeastAutoWhiteListEnabled_DateTimeConflict |= conflict.BeastAutoWhiteListEnabled_DateTimeConflict;
                    result.NotifyUserOnBeastDetectionConflict |= conflict.NotifyUserOnBeastDetectionConflict;
                    result.BeastActionConflict |= conflict.BeastActionConflict;
                    result.EnableExploitProtectionConflict |= conflict.EnableExploitProtectionConflict;
                    result.NotifyUserOnExploitConflict |= conflict.NotifyUserOnExploitConflict;
                    result.ActionOnExploitConflict |= conflict.ActionOnExploitConflict;
                    result.ActionOnRansomwareConflict |= conflict.ActionOnRansomwareConflict;
                    result.EnableAntiRansomwareConflict |= conflict.EnableAntiRansomwareConflict;
                    result.NotifyUserOnRansomwareConflict |= conflict.NotifyUserOnRansomwareConflict;
                    result.DeepRayEnabledConflict |= conflict.DeepRayEnabledConflict;
                    result.AmsiEnabledConflict |= conflict.AmsiEnabledConflict;
                    result.AmsiNotifyUserEnabledConflict |= conflict.AmsiNotifyUserEnabledConflict;
                    result.NotifyUserOnDeepRayDetectionConflict |= conflict.NotifyUserOnDeepRayDetectionConflict;
                }

                // A server may return no exclude list; the copied settings then keep the empty
                // MonitorExcludes list.
                if (taskResult.Value.MonitorExcluds != null)
                {
                    // Each row becomes a local ExcludeItem, with its type cast to the local
                    // ExcludeType by numeric value and the flag for the selected netgroup kept as
                    // is.
                    actualFileTypeSettingsCache.MonitorExcludes.AddRange(taskResult.Value.MonitorExcluds.Select(row => new ExcludeItem
                    {
                        Definition = row.Definition,
                        Type = (ExcludeType)row.Type,
                        IsDefinedForSelectedNetgroupID = row.IsDefinedForSelectedNetgroupID
                    }));
                }

                // A new list is built on each pass from the old list plus this server's
                // conflicting clients. A null Value or a null ConflictClients adds nothing. Each
                // client is converted with taskResult.Server, so the result records which server
                // it came from.
                result.ConflictingClients = result.ConflictingClients
                    .Concat(taskResult.Value?.ConflictClients?
                        .Select(item => DiffNetgroupItem.Convert(item, taskResult.Server))
                        ?? Enumerable.Empty<DiffNetgroupItem>())
                    .ToList();

                // The previous accumulator and this server's settings go into UpdateDiff, and its
                // return value becomes the new accumulator. On the first pass the accumulator is
                // null. The third argument is always true.
                serverDiffSettings = ObjectComparer.UpdateDiff(serverDiffSettings, actualFileTypeSettingsCache, true);
            }

            // Falls back to MonitorSettings.GetDefault() when the accumulator is still null, as
            // with no task results, or when it is not a MonitorSettings.
            result.Settings = (serverDiffSettings as MonitorSettings) ?? MonitorSettings.GetDefault();

            return result;
        }
	}
}
