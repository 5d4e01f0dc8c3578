/*
 * Runs the client commands of the clients overview grid. It decides whether the selected rows may
 * be moved, reacts to notification-bar and tree-selection events, and sends authorize, install,
 * uninstall and signature-update requests for the current selection to the admin service. Most
 * handlers build an IDsParam from the NetgroupIDParam of every item in _selectedItems and pass it
 * to _adminService.InvokeAsync. Success callbacks then update the selected item view models
 * directly. Multi-step operations are iterator methods yielding Tasks, and code after each yield
 * reads values that the previous step's callback assigned, so the steps must be consumed one after
 * another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    public sealed partial class OverviewViewModel : PagingGridViewModel<ClientItemViewModel>, IOverviewViewModel, IAttachable
    {
        #region methods

        #region IPane implementation
        /// <summary>
        /// Allows a move only when a chain of conditions all hold. The selection must be non-empty
        /// and made of only RSS nodes or only non-RSS nodes. It must hold no RSS agent, and every
        /// item's server must be in write mode. All items must map to the same tech-root compatible
        /// netgroup type, and none may be in an AD group. Finally, all items must share one server.
        /// </summary>
        private bool CanExecuteMoveClients(object a)
        {
            // An empty selection skips every check and reaches the final false.
            if (_selectedItems.Any())
            {
                //move one or more single clients or move netgroups with any child client
                if (_selectedItems.All(item => item.Type.IsRssNode()) || _selectedItems.All(item => !item.Type.IsRssNode()))
                {
                    // A single RSS agent or a single read-only server in the selection is enough
                    // to reject the move.
                    if (_selectedItems.All(item => !item.Type.IsRssAgent()) && _selectedItems.All(s => IsWriteMode(s.ServerName)))
                    {
                        ////flat items with same parent
                        if (_selectedItems.Select(item => item.Type.GetCompatibleNetgroupTypes().FirstOrDefault(tmp => tmp.IsTechRoot())).Distinct().Count() == 1 && !SelectedIsInAdGroup())
                        {
                            // For example, two otherwise valid clients from two different servers
                            // give a count of 2, so the move is refused.
                            return _selectedItems.Select(s => s.ServerName).Distinct().Count() == 1;
                        }
                    }
                }
            }
            // Every failed condition above falls through to this return.
            return false;
        }
        #endregion

        #region event handler
        /// <summary>
        /// This method gets called whenever a notification bar request happens.
        /// </summary>
        /// <param name="e">The event.</param>
        public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
        {
            // Only the unprotected and outdated protection-state requests change the grid, and any
            // other request type is ignored.
            if (e.RequestType == NotificationBarRequestType.ProtectionStateUnprotected || e.RequestType == NotificationBarRequestType.ProtectionStateOld)
            {
                // The filter flag is set before the view applies the filters for the requested
                // state from _settings.
                IsFilterOrGroupActive = true;
                (View as OverviewView)?.ApplyFilters(_settings, e.RequestType);
                // The stored request type is cleared only after the view has applied it.
                _settings.NotificationBarRequestType = null;
            }
        }

        private void OnAuthorize(object obj)
        {
            UpdateAuthorization(true);
        }

        private void OnUnauthorize(object obj)
        {
            UpdateAuthorization(false);
        }

        /// <summary>
        /// Sends one request covering all selected netgroups, with authorize deciding between
        /// authorizing and unauthorizing them.
        /// </summary>
        private void UpdateAuthorization(bool authorize)
        {
            var netgroupIDs = new IDsParam(_selectedItems.Select(item => item.NetgroupIDParam));
            _adminService.InvokeAsync<UpdateAuthorizationParam>(asi => asi.BeginUpdateAuthorization, asi => asi.EndUpdateAuthorization, new UpdateAuthorizationParam()
            {
                NetgroupIDs = netgroupIDs,
                Authorize = authorize
            }, () =>
            {
                // This callback reads _selectedItems when it runs, so it flags whatever is
                // selected at completion time.
                foreach (var c in _selectedItems)
                {
                    c.SecurityState.Authorized = authorize;
                }
            });
        }

        /// <summary>
        /// This method gets called whenever the tree selection changes.
        /// </summary>
        /// <param name="e">The event.</param>
        public override void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // Names are compared case-insensitively, so "PC1" and "pc1" count as the same AD
            // client.
            _clientsInAdGroup = new HashSet<string>(e.Param.SelectedClientTreeItems.Where(item => item.IsInActiveDirectory).Select(item => item.Name), StringComparer.OrdinalIgnoreCase);
            // A deep copy keeps CurrentTreeItem independent of the event's parameter object.
            CurrentTreeItem = e.Param.DeepClone();
            // The subnet column is collapsed to zero width when every selected server is a named
            // home server. All returns true for an empty ServerNames, so an empty list also hides
            // it. Nothing here restores the width.
            if (e.Param.ServerNames.All(s => !string.IsNullOrEmpty(s) && _serviceSettings.Server[s].IsHomeServer))
            {
                SubnetWidth = new GridViewLength(0, GridViewLengthUnitType.Pixel);
            }

            // Paging restarts at the first page before the reload, then the columns and the custom
            // menu are rebuilt for the new tree item.
            PageIndex = 1;
            OnRefresh(null);
            SetColumns();
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.CustomMenu, CurrentMenu));
        }
        #endregion

        #region commands
        private void OnActivate(object obj)
        {
            _settings.ActivateClient(CurrentTreeItem.Current);
        }

        private void OnInstallClient(object obj)
        {
            // The type of the first selected item alone picks the branch, and types other than
            // Lima, Windows or SCCM collection members do nothing. In both branches IsBusy is
            // cleared in the completion callback.
            var item = _selectedItems.First();
            if (item.Type.IsLimaAgent())
            {
                IsBusy = true;
                var installHelper = CompositionResolver.Instance.Resolve<InstallHelper>();
                _adminService.InvokeAsync(installHelper.RemoteInstallClientTask(this, _selectedItems.First().NetgroupIDParam.ID, new IDsParam(_selectedItems.Select(topItem => topItem.NetgroupIDParam)), true), () =>
                {
                    IsBusy = false;
                });
            }
            else if (item.Type.IsWindowsAgent() || item.Type == NetgroupType.SccmCollectionMember)
            {
                IsBusy = true;
                var installHelper = CompositionResolver.Instance.Resolve<InstallHelper>();
                _adminService.InvokeAsync(installHelper.RemoteInstallClientTask(this, item.NetgroupIDParam.ID, new IDsParam(_selectedItems.Select(topItem => topItem.NetgroupIDParam)), true), () =>
                {
                    IsBusy = false;
                });
            }
        }

        private void OnUninstallClient(object obj)
        {
            // Only when some selected client's server has the Backup capability is the user asked
            // whether to delete backup archives. Otherwise the uninstall starts at once with
            // false.
            if (_selectedItems.Any(s => _serviceSettings.HasCapabilities(s.ServerName, Capabilities.Backup)))
            {
                _uiVisualizer.ShowDialogModel<IUninstallClientDialogViewModel>(this, new UIVisualizerService.DialogOptions
                {
                    Title = ResHelper<Res>.Get("UninstallClientDialog.title"),
                    Click = (o, b) =>
                    {
                        // Only a committed dialog starts the uninstall, passing the dialog's
                        // DeleteBackupArchives choice.
                        if (b.IsCommit())
                        {
                            _adminService.InvokeAsync(UninstallClientsTask((o as UninstallClientDialogViewModel)?.DeleteBackupArchives == true), () => { });
                        }
                        return true;
                    },
                    Init = (o) =>
                    {
                        (o as IUninstallClientDialogViewModel)?.Init(true);
                    }
                });
            }
            else
            {
                _adminService.InvokeAsync(UninstallClientsTask(false), () => { });
            }
        }

        private IEnumerable<Task> UninstallClientsTask(bool deleteBackupArchives)
        {
            bool isUsedRss = false;
            // Indexes _selectedItems[0], so at least one item must be selected. Only that item's
            // server is asked for the IDs of RSS nodes in use and their containing groups.
            yield return _adminService.InvokeAsync<string, List<int>>(asi => asi.BeginGetIdsOfUsedRssAndTheContainingGroups, asi => asi.EndGetIdsOfUsedRssAndTheContainingGroups, _selectedItems[0].ServerName, r =>
            {
                if (_selectedItems.Any(item => r.Contains(item.NetgroupIDParam.ID)))
                {
                    isUsedRss = true;
                }
            });

            // If any selected netgroup ID appears in that list, the user sees an error and the
            // sequence stops before anything is uninstalled.
            if (isUsedRss)
            {
                yield return _uiVisualizer.ShowError(ResHelper<ControlsRes>.Get("Common.CannotUninstallRssInUse"));
                IsBusy = false;
                yield break;
            }
            // The uninstall request carries the archive choice and the user name of the last
            // server login.
            yield return _adminService.InvokeAsync<NetgroupIDSettingsContainer<UninstallClientParam>>(asi => asi.BeginUninstallClients, asi => asi.EndUninstallClients, new NetgroupIDSettingsContainer<UninstallClientParam>()
            {
                Param = new UninstallClientParam(deleteBackupArchives, _settings.LastServerLogin.Username),
                NetgroupIDs = new IDsParam(_selectedItems.Select(item => item.NetgroupIDParam))
            });
            // The selected rows are marked as uninstalling once the uninstall request step has
            // completed.
            foreach (var item in _selectedItems)
            {
                item.Engine2Status = UpdateState.Uninstall;
            }
        }

        private void OnUpdateSignaturesNowCommand(object obj)
        {
            _adminService.InvokeAsync(UpdateSignaturesNowTask());
        }

        private IEnumerable<Task> UpdateSignaturesNowTask()
        {
            // One SetUpdate request covers all selected netgroups.
            yield return _adminService.InvokeAsync<ItemPair<IDsParam, bool>>(asi => asi.BeginSetUpdate, asi => asi.EndSetUpdate, new ItemPair<IDsParam, bool>(new IDsParam(_selectedItems.Select(item => item.NetgroupIDParam)), false));
            // Rows show the update as in progress at the local time, before the server checks
            // below.
            foreach (var p in _selectedItems)
            {
                p.Engine1Status = UpdateState.UpdateInProgress;
                p.Engine1Date = DateTime.Now;
            }

            // Each server is queried once, even when several selected clients share it, and the
            // secondary flag comes from that server's settings.
            foreach (var server in _selectedItems.Select(s => s.ServerName).Distinct())
            {
                DateTime? dt = null;
                yield return _adminService.InvokeAsync<GetLastMmsSignatureUpdateTimeParam, DateTime>(
                    asi => asi.BeginGetLastMmsSignatureUpdateTime, asi => asi.EndGetLastMmsSignatureUpdateTime,
                    new GetLastMmsSignatureUpdateTimeParam
                    {
                        ServerName = server,
                        IsSecondary = _serviceSettings.Server[server].IsSecondaryMms
                    },
                    r => dt = r);

                // A last update 25 hours old is earlier than now minus one day, so it warns; one
                // 23 hours old does not. If the callback never set dt, no warning is shown.
                if (dt.HasValue && dt.Value < DateTime.Now.AddDays(-1))
                {
                    yield return _uiVisualizer.ShowWarning(string.Format(ResHelper<ControlsRes>.Get("Common.WarningMMSSignaturesOutdated"), server));
                    _messenger.Publish(new ModuleChangedEvent(ModuleType.Status));
                    _messenger.Publish(new RequestTreeSelectEvent(NotificationBarRequestType.MMSCluster));
                }
            }
        }

        private void OnUpdateSignaturesAutoCommand(object obj)
        {
            // Only a MenuItemModel argument changes AutoUpdateSigs. Any other argument resends the
            // current value.
            var autoUpdateMenu = obj as MenuItemModel;
            if (autoUpdateMenu != null)
            {
                AutoUpdateSigs = autoUpdateMenu.IsChecked;
            }

            _adminService.InvokeAsync<SetAutoUpdateParam>(asi => asi.BeginSetAutoUpdate, asi => asi.EndSetAutoUpdate,
                new SetAutoUpdateParam(new IDsParam(_selectedItems.Select(item => item.NetgroupIDParam)), false, AutoUpdateSigs));
        }
        #endregion
        #endregion
    }
}
