/*
 * Reads protection client settings from several servers and merges them into one settings view,
 * and sends reboot-mode and auto-update changes to the servers that own the given clients.
 * GetClientSettings sends one IProtectionWcfController request per server. It converts each
 * answer's contract settings into the admin ClientSettings model, gathers conflict flags and
 * conflicting clients, and folds the per-server settings with ObjectComparer.UpdateDiff. When only
 * one server is involved it also loads that server's MMS items and remote-scan servers through
 * GetMmsItems and GetRemoteScanServers. The setters build one task per server entry and pass them
 * to RequestManager.Service.Execute together.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Protection
{
    using Server = Dalnolio.AntiVirus.Business.Admin.Server;
    using System.Collections.Generic;
    using System.Linq;

    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

    using Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;

    public sealed partial class ProtectionRequests : MmsRequestClient
    {
        /// <summary>
        /// Runs in a fixed order: build per-server tasks, run them all in one Execute call, merge
        /// the answers in the order they come back, then add the single-server extras and fall back
        /// to defaults.
        /// </summary>
        public GetClientSettingsResult GetClientSettings(GetSettingsParam param)
        {
            var tasks = new List<TaskParam<IProtectionWcfController, Contracts.Protection.GetClientSettingsResult>>();

            // Each server gets one request. Only the server whose name matches the selected item's
            // server (per StringExtensions.EqualsI) also receives the selected ID; every other
            // server gets null there. Because the foreach variable is fresh on each pass, each
            // lambda keeps its own item.
            foreach (var item in param.AllItems)
            {
                var task = new TaskParam<IProtectionWcfController, Contracts.Protection.GetClientSettingsResult>
                {
                    Server = item.ServerName,
                    Action = c => StringExtensions.EqualsI(item.ServerName, param.SelectedItem.ServerName)
                                 ? c.GetClientSettings(item.IDs, param.SelectedItem.ID)
                                 : c.GetClientSettings(item.IDs, null)
                };

                tasks.Add(task);
            }

            // Each result carries its server's name in Server, which tags the conflicting clients
            // below.
            var results = this.RequestManager.Service.Execute(tasks);

            // Declared as object because UpdateDiff takes and returns object; the cast back to
            // ClientSettings happens after the loop.
            object settingItem = null;

            // SettingsApplied starts true so the AND below can only lower it. The nested conflict
            // holder and client list are created here so the merge can OR and append into them
            // without null checks.
            var result = new GetClientSettingsResult
                             {
                                 SettingsApplied = true,
                                 ClientUpdateConflicts = new ClientUpdateConflicts(),
                                 ConflictingClients = new List<DiffNetgroupItem>()
                             };

            foreach (var serverResult in results)
            {
                // Value, Settings, ClientSigUpdateSettings and ProxySettings are dereferenced with
                // no null check, so every server must return all of them or this loop throws.
                var s = serverResult.Value.Settings;

                // Nullable ints become nullable enums by cast, so a missing value stays null and a
                // present number is not range-checked. The two lists start empty and are filled
                // further down.
                var settings = new ClientSettings
                                   {
                                       AssignedServer = s.AssignedServer,
                                       AssignedRemoteScanServer = s.AssignedRemoteScanServer,
                                       Comment = s.Comment,
                                       TrayIconMode = s.TrayIconMode.HasValue
                                                  ? (TrayIconModeType?)s.TrayIconMode.Value
                                                  : null,
                                       EnablePasswordProtection = s.EnablePasswordProtection,
                                       ChangeOptionsPassword = s.ChangeOptionsPassword,
                                       AllowQuarantine = s.AllowQuarantine,
                                       AllowScanjob = s.AllowScanjob,
                                       UserMayChangeEMail = s.UserMayChangeEMail,
                                       UserMayChangeWeb = s.UserMayChangeWeb,
                                       UserMayChangeGuard = s.UserMayChangeGuard,
                                       RebootMode = s.RebootMode.HasValue
                                                ? (RebootModeType?)s.RebootMode.Value
                                                : null,
                                       AllowClientIUpdate = s.AllowClientIUpdate,
                                       AutoUpdateVirusDB = s.AutoUpdateVirusDB,
                                       AutoUpdateProgram = s.AutoUpdateProgram,
                                       BackgroundScanEnabled = s.BackgroundScanEnabled,
                                       MiiEnabled = s.MiiEnabled,
                                       ClientUpdateSettings =
                                           new ClientSigUpdateSettings
                                               {
                                                   CheckVersion = s.ClientSigUpdateSettings.CheckVersion,
                                                   LoginPassword = s.ClientSigUpdateSettings.LoginPassword,
                                                   LoginUserName = s.ClientSigUpdateSettings.LoginUserName,
                                                   UpdateType = s.ClientSigUpdateSettings.UpdateType.HasValue
                                                                ? (UpdateType?)s.ClientSigUpdateSettings.UpdateType.Value
                                                                : null,
                                                   UseMmsLogin = s.ClientSigUpdateSettings.UseMmsLogin,
                                                   ScheduleType = s.ClientSigUpdateSettings.ScheduleType.HasValue
                                                                  ? (ScheduleType?)s.ClientSigUpdateSettings.ScheduleType.Value
                                                                  : null,
                                                   ScheduleTime = s.ClientSigUpdateSettings.ScheduleTime
                                               },
                                       ScanJobExcludes = new List<ExcludeItem>(),
                                       BackgroundScanFolders = new List<FolderItem>(),
                                       ProxySettings =
                                           new ProxySettings
                                               {
                                                   UseUserProxyServer = s.ProxySettings.UseUserProxyServer,
                                                   Enabled = s.ProxySettings.Enabled,
                                                   Port = s.ProxySettings.Port,
                                                   Password = s.ProxySettings.Password,
                                                   Server = s.ProxySettings.Server,
                                                   Username = s.ProxySettings.Username
                                               }
                                   };

                // ConflictSettings and its ClientUpdateConflicts are read without a null check
                // whenever the block below runs.
                var confSettings = serverResult.Value.ConflictSettings;

                // Conflict flags are gathered only when the selected item names a server;
                // otherwise they keep their initial values. Each flag is OR-ed, so one server
                // reporting a conflict sets it, and a later server reporting none cannot clear it.
                if (!string.IsNullOrEmpty(param.SelectedItem.ServerName))
                {
                    // Unlike GetPatchSettings, flags from every server are OR-ed here, not only
                    // the selected server's.
                    result.AssignedServerConflict |= confSettings.AssignedServerConflict;
                    result.AssignedRemoteScanServerConflict |= confSettings.AssignedRemoteScanServerConflict;
                    result.TrayIconModeConflict |= confSettings.TrayIconModeConflict;
                    result.EnablePasswordProtectionConflict |= confSettings.EnablePasswordProtectionConflict;
                    result.PasswordConflict |= confSettings.PasswordConflict;
                    result.AllowQuarantineConflict |= confSettings.AllowQuarantineConflict;
                    result.AllowScanjobConflict |= confSettings.AllowScanjobConflict;
                    result.UserMayChangeEMailConflict |= confSettings.UserMayChangeEMailConflict;
                    result.UserMayChangeWebConflict |= confSettings.UserMayChangeWebConflict;
                    result.UserMayChangeGuardConflict |= confSettings.UserMayChangeGuardConflict;
                    result.RebootModeConflict |= confSettings.RebootModeConflict;
                    result.AllowClientIUpdateConflict |= confSettings.AllowClientIUpdateConflict;
                    result.AutoUpdateVirusDBConflict |= confSettings.AutoUpdateVirusDBConflict;
                    result.AutoUpdateProgramConflict |= confSettings.AutoUpdateProgramConflict;
                    result.BackgroundScanEnabledConflict |= confSettings.BackgroundScanEnabledConflict;
                    result.MiiEnabledConflict |= confSettings.MiiEnabledConflict;
                    result.ClientUpdateConflicts.CheckVersionConflict
                        |= confSettings.ClientUpdateConflicts.CheckVersionConflict;
                    result.ClientUpdateConflicts.LoginPasswordConflict
                        |= confSettings.ClientUpdateConflicts.LoginPasswordConflict;
                    result.ClientUpdateConflicts.LoginUserNameConflict
                        |= confSettings.ClientUpdateConflicts.LoginUserNameConflict;
                    result.ClientUpdateConflicts.UpdateTypeConflict
                        |= confSettings.ClientUpdateConflicts.UpdateTypeConflict;
                    result.ClientUpdateConflicts.UseMmsLoginConflict
                        |= confSettings.ClientUpdateConflicts.UseMmsLoginConflict;
                    result.ClientUpdateConflicts.ScheduleTypeConflict
                        |= confSettings.ClientUpdateConflicts.ScheduleTypeConflict;
                    result.ProxyPasswordConflict |= confSettings.ProxyPasswordConflict;
                    result.ProxyPortConflict |= confSettings.ProxyPortConflict;
                    result.ProxyServerConflict |= confSettings.ProxyServerConflict;
                    result.ProxyUsernameConflict |= confSettings.ProxyUsernameConflict;
                    result.UseProxyServerConflict |= confSettings.UseProxyServerConflict;
                    result.UseUserProxyServerConflict |= confSettings.UseUserProxyServerConflict;
                }

                // This starts as true and is AND-ed per server. For example, servers reporting
                // true and then false give false. With no server results it stays true.
                result.SettingsApplied &= s.SettingsApplied;

                // A null list from the server is skipped, and the empty list created above is
                // kept.
                if (s.ScanJobExcludes != null)
                {
                    // The lists are filled before UpdateDiff runs at the end of this pass, so the
                    // merged value compares them too; Type is cast between the two exclude-type
                    // enums by number.
                    settings.ScanJobExcludes.AddRange(s.ScanJobExcludes.Select(r => new ExcludeItem
                                                                                        {
                                                                                            Definition = r.Definition,
                                                                                            IsDefinedForSelectedNetgroupID
                                                                                                =
                                                                                                r.IsDefinedForSelectedNetgroupID,
                                                                                            Type = (Server.Infrastructure.Models.TabClient.ExcludeType)r.Type
                                                                                        }));
                }

                if (s.BackgroundScanFolders != null)
                {
                    // Folder rows are copied field by field, keeping each row's IsUndef and
                    // IsDefinedForSelectedNetgroupID marks.
                    settings.BackgroundScanFolders.AddRange(
                        s.BackgroundScanFolders.Select(
                            r => new FolderItem
                                     {
                                         Folder = r.Folder,
                                         IsUndef = r.IsUndef,
                                         IsDefinedForSelectedNetgroupID = r.IsDefinedForSelectedNetgroupID
                                     }));
                }

                // Each server's conflicting clients are appended, tagged with that server's name. A
                // null result or a null conflict list adds nothing.
                result.ConflictingClients = result.ConflictingClients.Concat(serverResult.Value?.ConflictClients?.Select(item => DiffNetgroupItem.Convert(item, serverResult.Server))
                    ?? Enumerable.Empty<DiffNetgroupItem>()).ToList();

                // The merged value starts as null and is folded with each server's settings in
                // turn. If no server returned a result, it stays null and the defaults below are
                // used instead.
                settingItem = ObjectComparer.UpdateDiff(settingItem, settings, true);
            }

            // MMS items and remote-scan servers are fetched only when exactly one server is
            // involved. With several servers, both lists are left empty.
            result.MmsItems = param.AllItems.ServerNames.Count() == 1 ? this.GetMmsItems(param.AllItems.ServerNames.First()) : new List<MmsItem>();
            // The whole ServerNames sequence is passed, which here holds exactly one name, so
            // GetRemoteScanServers asks only that server.
            result.RemoteScanServers = param.AllItems.ServerNames.Count() == 1 ? GetRemoteScanServers(param.AllItems.ServerNames) : new List<RemoteScanServer>();
            // This falls back to ClientSettings.GetDefault() both when nothing was merged and when
            // the merged object is not a ClientSettings.
            result.Settings = settingItem as ClientSettings ?? ClientSettings.GetDefault();
            
            return result;
        }

        /// <summary>
        /// The generic arguments are written out because the lambda's parameter is untyped, which
        /// leaves the single-server Execute overload nothing to infer the controller type from.
        /// </summary>
        private List<MmsItem> GetMmsItems(string serverName)
        {
            // This queries only the given server. Each item's netgroup ID is paired with that
            // server's name, so IDs from different servers stay distinct.
            return this.RequestManager.Service.Execute<IProtectionWcfController, List<Contracts.Protection.MmsItem>>(
                serverName,
                s => s.GetMmsItems()).Value.Select(
                    mmsItem => new MmsItem
                                   {
                                       NetgroupID = new IDParam(serverName, mmsItem.NetgroupId),
                                       Name = mmsItem.Name,
                                       ServerType = mmsItem.ServerType
                                   }).ToList();
        }

        /// <summary>
        /// Public, so callers may pass several servers; one task is built per name, and the answers
        /// are joined into one list without removing duplicates.
        /// </summary>
        public List<RemoteScanServer> GetRemoteScanServers(IEnumerable<string> serverNames)
        {
            var tasks = serverNames.Select(
                serverName =>
                    {
                        return new TaskParam<IProtectionWcfController, Contracts.Protection.RemoteScanServer[]>
                                   {
                                       Server = serverName,
                                       Action = c => c.GetRemoteScanServers()
                                   };
                    }).ToList();

            // The per-server arrays are flattened into one list in result order, converting each
            // row on the way.
            return this.RequestManager.Service.Execute(tasks).SelectMany(t => t.Value, (t, row) => RemoteScanServer.Convert(row)).ToList();
        }

        /// <summary>
        /// Every server gets the same mode, sent as its underlying int, together with only the IDs
        /// it owns.
        /// </summary>
        public void SetRebootMode(IDsParam param, RebootModeType mode)
        {
            // A null parameter sends no requests and returns silently.
            if (param == null)
            {
                return;
            }

            var tasks = new List<TaskParam<IProtectionWcfController>>();

            // One task is built per server entry, and it carries only that server's IDs.
            foreach (var item in param)
            {
                var task = new TaskParam<IProtectionWcfController>
                                         {
                                             Server = item.ServerName,
                                             Action = c => c.SetRebootMode(item.IDs, (int)mode)
                                         };

                tasks.Add(task);
            }

            // All tasks run in one Execute call, and nothing is returned to the caller.
            this.RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Works like SetRebootMode: both flags are passed unchanged to every server along with
        /// that server's IDs.
        /// </summary>
        public void SetAutoUpdate(IDsParam param, bool program, bool enable)
        {
            // A null parameter sends no requests and returns silently.
            if (param == null)
            {
                return;
            }

            var tasks = new List<TaskParam<IProtectionWcfController>>();

            foreach (var item in param)
            {
                var task = new TaskParam<IProtectionWcfController>
                               {
                                   Server = item.ServerName,
                                   Action = c => c.SetAutoUpdate(item.IDs, program, enable)
                               };

                tasks.Add(task);
            }

            // One Execute call runs every server's task, and no result is read back.
            this.RequestManager.Service.Execute(tasks);
        }
    }
}
