/*
 * Manages the server connections shown in the client tree: it adds, edits and removes saved logins
 * through dialogs, builds the root nodes of the client and server trees, and sends telemetry about
 * how and where the admin runs. Editing and removing are sequences of tasks passed to
 * _adminService.InvokeAsync with a completion action that clears IsBusy. Changes to the tree and
 * settings are wrapped in _uiSync.Execute. The methods share _settings.ServerData,
 * _serviceSettings, _cachedItems, the Clients and Servers collections and the IsBusy flag.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Telemetry;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    partial class ClientsTreeViewModel
    {
        /// <summary>
        /// An edit is a chain of yielded tasks: show the dialog, remove the old login on the
        /// server, purge local state for that server, add the new login through
        /// AddConnectionsTask's tasks, then reselect a node. It stops after the dialog if the user
        /// cancelled.
        /// </summary>
        private IEnumerable<System.Threading.Tasks.Task> EditConnectionTask()
        {
            // The dialog edits a copy of the saved login, so oldLogin keeps its server name for
            // the removal steps that follow.
            var oldLogin = _settings.ServerData.Find(d => d.Server == _selectedItem.Item.ServerName);
            var newLogin = new LoginData(oldLogin);
            // The Click callback sets this flag, and the code checks it once the dialog task has
            // been yielded.
            var abort = false;

            yield return _uiVisualizer.ShowDialogModel<INewLoginDialogViewModel>(this, new UIVisualizerService.DialogOptions
            {
                Title = ResHelper<Res>.Get("ClientsTree.EditConnectionTitle"),
                Click = (o, b) =>
                {
                    // Returning true on a non-commit button lets the dialog close, and setting
                    // abort stops the remaining steps.
                    if (!b.IsCommit())
                    {
                        abort = true;
                        return true;
                    }

                    // OK closes the dialog only if validation returns true and no other entry
                    // already uses the new server name. Keeping the old name is allowed because
                    // oldLogin.Server is excluded. For example, renaming "srvA" to "srvB" while
                    // "srvB" is saved returns false, and the dialog stays open.
                    return ((o as NewLoginDialogViewModel)?.ValidateLogin() == true)
                        && _settings.ServerData.Any(s => s.Server == newLogin.Server && s.Server != oldLogin.Server) == false;
                },
                Init = o => (o as INewLoginDialogViewModel)?.Init(newLogin, true),
                Buttons = new[] { UIVisualizerService.DialogButton.Ok, UIVisualizerService.DialogButton.Cancel }
            });

            if (abort)
                yield break;

            yield return _uiSync.Execute(() => IsBusy = true);

            // The old login is removed on the server side before any local state is touched.
            yield return _adminService.InvokeAsync<string>(s => s.BeginRemoveLogin, s => s.EndRemoveLogin, oldLogin.Server);

            yield return _uiSync.Execute(() =>
            {
                _settings.ServerData.Remove(oldLogin);
                _serviceSettings.Server.Remove(_selectedItem.Item.ServerName);

                // Cached items are matched by server name without regard to case, the same way as
                // the tree nodes below.
                _cachedItems.RemoveRange((from item in _cachedItems
                                          where string.Equals(item.ServerName, _selectedItem.Item.ServerName, StringComparison.OrdinalIgnoreCase)
                                          select item).ToList());

                _messenger.Publish(new ReloadMainMenuEvent(true));

                // ToList takes a snapshot first, so removing nodes from their parents does not
                // change the sequence while it is being enumerated.
                foreach (var tab in (from i in Clients
                                     from s in i.Children.Cast<ClientTreeItemViewModel>()
                                     where string.Equals(s.Item.ServerName, _selectedItem.Item.ServerName, StringComparison.OrdinalIgnoreCase)
                                     select s).ToList())
                {
                    tab.Parent.Children.Remove(tab);
                }
            });

            // This prevents a duplicate entry if the new server name is already saved.
            if (_settings.ServerData.All(s => s.Server != newLogin.Server))
                _settings.ServerData.Add(newLogin);

            // AddConnectionsTask's tasks are yielded inline, so they run as part of this same
            // sequence.
            foreach (var t in AddConnectionsTask(new[] { newLogin }, true))
                yield return t;

            yield return _uiSync.Execute(() =>
            {
                // The node for the new server is selected if it exists; otherwise the first root
                // is selected, and if Clients is empty the selection is left unchanged.
                var newItem = Clients.SelectMany(i => i.Children.Cast<ClientTreeItemViewModel>())
                    .Find(item => item.Item.ServerName.Equals(newLogin.Server, StringComparison.OrdinalIgnoreCase));

                if (newItem != null)
                {
                    SelectedItem = newItem;
                }
                else if (Clients.Any())
                {
                    SelectedItem = Clients[0];
                }
            });
        }

        private void OnEditConnection(object obj)
        {
            _adminService.InvokeAsync(EditConnectionTask(), () => IsBusy = false);
        }

        private void OnAddConnection(object obj)
        {
            // A new login defaults to SQL credentials, a saved password and an empty password.
            var data = new LoginData
            {
                AuthMode = LoginAuthMode.SqlCredentials,
                SavePassword = true,
                Password = string.Empty
            };
            _uiVisualizer.ShowDialogModel<INewLoginDialogViewModel>(this,
                new UIVisualizerService.DialogOptions
                {
                    Title = ResHelper<Res>.Get("ClientsTree.AddConnection"),
                    Click = (o, b) =>
                    {
                        // Cancel closes the dialog without changing anything.
                        if (!b.IsCommit())
                        {
                            return true;
                        }

                        // This blocks only when validation returns false or the server name is
                        // already saved; returning false keeps the dialog open.
                        if ((o as NewLoginDialogViewModel)?.ValidateLogin() == false ||
                            _settings.ServerData.Any(s => s.Server == data.Server))
                        {
                            return false;
                        }

                        IsBusy = true;

                        if (_settings.ServerData.All(s => s.Server != data.Server))
                        {
                            _settings.ServerData.Add(data);
                            // The settings are saved immediately, before the connection tasks run.
                            _settings.Save();
                        }

                        // After the connection tasks finish, an initial tree item is selected and
                        // IsBusy is cleared.
                        _adminService.InvokeAsync(AddConnectionsTask(new[] {data}, true), () =>
                        {
                            SelectInitialTreeItem();
                            IsBusy = false;
                        });

                        return true;
                    },
                    Init = o => (o as INewLoginDialogViewModel)?.Init(data, false),
                    Buttons = new[]
                    {
                        UIVisualizerService.DialogButton.Ok,
                        UIVisualizerService.DialogButton.Cancel
                    }
                });
        }

        private void OnRemoveConnection()
        {
            // The confirmation message includes the selected server's name, and only a Yes answer
            // continues.
            _uiVisualizer.ShowYesNo(
                string.Format(CultureInfo.CurrentCulture, ResHelper<Res>.Get("ClientsTree.AskRemoveMms"),
                    _selectedItem.Item.ServerName), UIVisualizerService.CustomDialogIcons.Question,
                w =>
                {
                    if (w != UIVisualizerService.CustomDialogResults.Yes)
                    {
                        return;
                    }

                    IsBusy = true;

                    // The saved login is looked up by the selected server name, and the removal
                    // tasks clear IsBusy when they finish.
                    _adminService.InvokeAsync(
                        RemoveConnectionTask(
                            _settings.ServerData.Find(s => s.Server == _selectedItem.Item.ServerName)),
                        () => IsBusy = false);
                });
        }

        /// <summary>
        /// This builds the root node of the client tree, or of the server tree when serverMode is
        /// set. The node type depends on the mode and on IsMasterAdmin. It does nothing if a root
        /// of that type is already in the collection.
        /// </summary>
        private void AddTreeRootNode(bool serverMode = false)
        {
            var collection = serverMode ? Servers : Clients;
            var type = IsMasterAdmin
                ? serverMode ? NetgroupType.MmsGroupServerRoot : NetgroupType.MmsGroupClientRoot
                : serverMode ? NetgroupType.AdminGroupServer : NetgroupType.AdminGroupClient;

            var rootNode = collection.Find(node => node.Type == type);
            if (rootNode != null)
                return;

            // Without a cached root of its type an admin gets one built like the master admin's, so
            // the root always has an Item.
            var info = IsMasterAdmin
                ? new ClientTreeItem {Type = type, ServerName = string.Empty, Name = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.TreeNodeAllMms")}
                : _cachedItems.Find(item => item.Type == type) ?? new ClientTreeItem {Type = type, ServerName = string.Empty, Name = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.TreeNodeAllMms")};

            // Children are loaded on demand in super-user mode, and always for the client tree.
            rootNode = new ClientTreeItemViewModel(null, info) {IsLoadOnDemandEnabled = IsSuperUserMode || !serverMode};
            // For a plain admin's client tree, the root itself is not shown. It is loaded at once,
            // and its ClientGroup children replace the whole contents of the collection.
            if (!IsMasterAdmin && !IsSuperUserMode && !serverMode)
            {
                Load(rootNode);
                var range = from child in rootNode.Children.Cast<ClientTreeItemViewModel>()
                            where child.Type == NetgroupType.ClientGroup
                            select child;

                collection.ReplaceRange(range);
            }
            else
            {
                collection.Add(rootNode);
            }
        }

        /// <summary>
        /// The telemetry GUID is one of four, chosen by whether this is the master admin and
        /// whether it was started from the launcher.
        /// </summary>
        private void SendTelemetry(string server)
        {
            var telemetry = new SetTelemetryParam { ServerName = server };
            if (IsMasterAdmin)
                telemetry.Guid = _settings.StartedFromLauncher ? TelemetryGuids.MasterAdminStartedFromLauncher : TelemetryGuids.MasterAdminStarted;
            else
                telemetry.Guid = _settings.StartedFromLauncher ? TelemetryGuids.AdminStartedFromLauncher : TelemetryGuids.AdminStarted;

            _adminService.InvokeAsync(s => s.BeginSetTelemetry, s => s.EndSetTelemetry, telemetry);
        }

        private void SendAdminRunOnMmsHostTelemetry(string server)
        {
            var telemetry = new SetTelemetryParam { ServerName = server };
            // The GUID records whether the server name resolves to this machine.
            telemetry.Guid = IsAdminRunOnMmsHost(telemetry.ServerName)
                ? TelemetryGuids.AdminRunOnMmsHost
                : TelemetryGuids.AdminRunOnDifferentHost;

            _adminService.InvokeAsync(s => s.BeginSetTelemetry, s => s.EndSetTelemetry, telemetry);
        }

        private void SendAdminAssociatedWithRdp(string server)
        {
            // The GUID records whether the admin is running in a remote desktop session.
            var telemetry = new SetTelemetryParam
            {
                ServerName = server,
                Guid = System.Windows.SystemParameters.IsRemoteSession
                    ? TelemetryGuids.AdminAssociatedWithRdp
                    : TelemetryGuids.AdminNotAssociatedWithRdp
            };

            _adminService.InvokeAsync(s => s.BeginSetTelemetry, s => s.EndSetTelemetry, telemetry);
        }

        private static bool IsAdminRunOnMmsHost(string serverName)
        {
            try
            {
                var serverHostIpAddresses = System.Net.Dns.GetHostAddresses(serverName);
                var adminHostIpAddresses = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                foreach (var i in serverHostIpAddresses)
                {
                    if (System.Net.IPAddress.IsLoopback(i))
                    {
                        return true;
                    }

                    if (adminHostIpAddresses.Contains(i))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds both root nodes on the UI thread, the client tree first and then the server tree.
        /// </summary>
        private System.Threading.Tasks.Task AddVirtualAllMmsNodes()
        {
            return _uiSync.Execute(() =>
            {
                AddTreeRootNode();
                AddTreeRootNode(true);
            });
        }
    }
}
