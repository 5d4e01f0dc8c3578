/*
 * Closes the clients tree, decides whether a group deletion should be aborted, caches search
 * results and runs the start-up chains that load connection, licensing and admin settings. Closing
 * asks about unsaved changes, then takes the selected RSS agent (or its RSS group) out of the tree
 * and out of `_cachedItems`. Deleting a group walks a chain of checks and shows at most one
 * warning dialog. The two init methods chain tasks with `ContinueWith` and publish messenger
 * events as each stage finishes. `InitSettings` refreshes `_cachedItems` through `CachedItems`,
 * and `CloseClientsTreeData` later prunes that same list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ApiModels = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Controls.Enums;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using ControlsResources = Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using AI = Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using IServices = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.Porvider;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;
using Telerik.Windows.DragDrop;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        #region CloseClientsTreeData Method

        public bool CloseClientsTreeData()
        {
            // Return value for the caller. It becomes true only when the first dialog callback
            // receives any result other than None.
            bool stop = false;

            if (UnsavedChanges)
            {
                // Defaults to true, so changes are saved whenever the result callback has not set
                // it to false by the time it is checked below.
                bool result = true;

                _uiVisualizer.ShowYesNoCancelMessageDialog(this, r =>
                {
                    if (r != IServices.UIVisualizerService.CustomDialogResults.None)
                    {
                        stop = true;
                    }
                }, r => result = r);

                if (result)
                {
                    // A false result drops the changes by clearing the flag instead of saving
                    // them.
                    SaveChanges();
                }
                else
                {
                    UnsavedChanges = false;
                }
            }

            if (_selectedItem != null)
            {
                // Built from the original selection, before `_selectedItem` may be swapped for its
                // RSS group below. It therefore lists the RSS agents whose ParentID is the
                // originally selected item's ID.
                List<ClientTreeItem> clients = _cachedItems
                                              .Where(item => item.ParentID == _selectedItem.ID && Extensions.IsRssAgent(item.Type))
                                              .ToList();

                if (Extensions.IsRssAgent(_selectedItem.Item.Type))
                {
                    var group = _selectedItem.Parent as ClientTreeItemViewModel;

                    // When the agent sits inside an RSS group, the whole group is removed instead.
                    // The group becomes the item to remove, and its own parent becomes the new
                    // selection target.
                    if (Extensions.IsRssAgent(_selectedItem.Item.Type) && Extensions.IsRssGroup(group.Item.Type))
                    {
                        _selectedItem = group;
                        group = _selectedItem.Parent as ClientTreeItemViewModel;
                    }

                    // Every node in the tree that has children loses any child with the same
                    // IDParam as the item being removed, so copies shown under other parents go
                    // too.
                    foreach (ClientTreeItemViewModel c in Clients.Descendants(c => c.Children.OfType<ClientTreeItemViewModel>()).Where(c => c.Children.Count > 0))
                    {
                        c.Children.RemoveRange(c.Children.Cast<ClientTreeItemViewModel>().Where(child => child.Item.IDParam == _selectedItem.Item.IDParam).ToList());
                    }

                    group?.Children.Remove(_selectedItem);

                    // Set through the property rather than the field, so the tree selection moves
                    // to the parent, or to null when there is none.
                    SelectedItem = group;

                    // The cache is pruned only after the tree is updated. Only the agents
                    // collected at the start are removed.
                    _cachedItems.RemoveRange(clients);
                }
            }

            return stop;
        }
        #endregion

        #region DeleteGroup Method

        /// <summary>
        /// Returns true to abort the deletion and false to go ahead. Only the first matching case
        /// in the else-if chain shows its warning. Each abort flag is read right after the dialog call,
        /// so it counts only if the callback has run by then; otherwise the method returns false.
        /// </summary>
        private bool DeleteGroup()
        {
            if (ClientsHelper.GroupHasClients(_selectedItem.Item.ID))
            {
                // Set from the dialog callback. Only a No answer aborts; Yes leaves it false, so
                // the chain continues to the final return false.
                bool abortDeleteGroup = false;

                _uiVisualizer.ShowDialog<ISimpleDialogViewModel>(this,
                    new IServices.UIVisualizerService.DialogOptions
                    {
                        Message = ResHelper<Res>.Get("ClientsTree.MsgGropuHasClients"),
                        Title = ResHelper<Res>.Get("General.lblDlgWarning"),
                        Buttons = new[]
                        {
                            new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnYes"), 
                                IServices.UIVisualizerService.CustomDialogResults.Yes),
                            new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnNo"), 
                                IServices.UIVisualizerService.CustomDialogResults.No)
                        },
                        Icon = "VelleNiaRing_e000_48px_14599_easyicon_net"
                    }, r =>
                    {
                        if (r == IServices.UIVisualizerService.CustomDialogResults.No)
                        {
                            abortDeleteGroup = true;
                        }
                    });

                if (abortDeleteGroup)
                {
                    return true;
                }
            }
            else if (ClientsHelper.HasAgentsWithYarosMonitorUpdate(_selectedItem.Item.IDParam))
            {
                // Reached only for groups without clients. Agents that still use the monitor
                // update get the same Yes/No warning.
                bool abortDeleteGroup = false;
                _uiVisualizer.ShowDialog<ISimpleDialogViewModel>(this,
                    new IServices.UIVisualizerService.DialogOptions
                    {
                        Message = ResHelper<Res>.Get("ClientsTree.MsgGHUsedAY"),
                        Title = ResHelper<Res>.Get("General.lblDlgWarning"),
                        Buttons = new[]
                        {
                            new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnYes"),
                                IServices.UIVisualizerService.CustomDialogResults.Yes),
                            new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnNo"),
                                IServices.UIVisualizerService.CustomDialogResults.No)
                        },
                        Icon = "VelleNiaRing_e000_48px_14599_easyicon_net"
                    }, r =>
                    {
                        if (r == IServices.UIVisualizerService.CustomDialogResults.No)
                        {
                            abortDeleteGroup = true;
                        }
                    });

                if (abortDeleteGroup)
                {
                    return true;
                }
            }
            else if ((_selectedItem.Item.Type == (int)ELEMENT_TYPE.GROUP_DEFAULT || _selectedItem.Item.Type == (int)ELEMENT_TYPE.GROUP_DEFAULT_INFECTED) && ClientsHelper.CheckIfRssClientsInSubgroup(_selectedItem.Item.ID).Any())
            {
                // Only default and default-infected groups reach this check. It looks for RSS
                // clients in their subgroups.
                bool abortDeleteGroup = false;

                _uiVisualizer.ShowDialog<ISimpleDialogViewModel>(this,
                    new IServices.UIVisualizerService.DialogOptions
                    {
                        Message = ResHelper<Res>.Get("ClientsTree.DeleteGroupContainsRssClients"),
                        Title = ResHelper<Res>.Get("General.lblDlgWarning"),
                        Buttons = new[]
                        {
                            new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnYes"),
                                IServices.UIVisualizerService.CustomDialogResults.Yes),
                            new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnNo"),
                                IServices.UIVisualizerService.CustomDialogResults.No)
                        },
                        Icon = "VelleNiaRing_e000_48px_14599_easyicon_net"
                    }, r =>
                    {
                        if (r == IServices.UIVisualizerService.CustomDialogResults.No)
                        {
                            abortDeleteGroup = true;
                        }
                    }
                );

                if (abortDeleteGroup)
                {
                    return true;
                }
            }
            else if (!Extensions.IsGroupDefault(_selectedItem.Item.Type))
            {
                // Queried for every non-default group, even when the asset-subgroup branch below
                // returns before the profiles are used.
                List<Profile> profiles = _db.Profiles.Where(s => s.GroupID == _selectedItem.Item.ID).ToList();

                // An asset group with subgroups decides the outcome by itself. The method returns
                // the dialog outcome here and skips the policy-assignment check.
                if (_selectedItem.Item.Type == (int)ELEMENT_TYPE.ASSET_GROUP && ClientsHelper.HasSubgroup(_selectedItem.Item.ID))
                {
                    bool abortDeleteGroup = false;

                    // Uses `Show` with `Warning` set rather than `ShowDialog`, and the callback
                    // also returns a bool: true on No, false otherwise.
                    _uiVisualizer.Show(this,
                        new IServices.UIVisualizerService.DialogOptions
                        {
                            Message = ResHelper<Res>.Get("ClientsTree.DeleteGroupContainsAssetSubgroups"),
                            Title = ResHelper<Res>.Get("MsgBoxHeader_Error"),
                            Buttons = new[]
                            {
                                new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnYes"),
                                    IServices.UIVisualizerService.CustomDialogResults.Yes),
                                new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnNo"),
                                    IServices.UIVisualizerService.CustomDialogResults.No)
                            },
                            Warning = true
                        }, r =>
                        {
                            if (r == IServices.UIVisualizerService.CustomDialogResults.No)
                            {
                                abortDeleteGroup = true;
                                return true;
                            }

                            return false;
                        });
                    // If the callback has not run yet, this is still false and the deletion goes
                    // ahead.
                    return abortDeleteGroup;
                }
                else if (profiles.Any())
                {
                    // Collects one localized label per kind of assignment found. They are shown
                    // together in a single warning.
                    List<string> assignments = new List<string>();

                    // Only the first profile's settings are parsed. Only the backup-system and
                    // asset-management ID lists are used; the remaining outputs are discarded.
                    ClientsHelper.GetIdsFromProfileAssignments(profiles[0].Setting, out List<int> backupSystemIDs, out List<int> assetManagementIDs,
                                    out List<int> exchangeIDs, out _, out _, out _,
                                     out _, out _, out _, out _);

                    if (backupSystemIDs.Any())
                    {
                        assignments.Add(ResHelper<Res>.Get("ElementType.FilterBackupGroup"));
                    }
                    if (assetManagementIDs.Any())
                    {
                        assignments.Add(ResHelper<Res>.Get("ElementType.FilterAssetGroup"));
                    }

                    // With no backup or asset assignments, no dialog is shown and the method falls
                    // through to return false.
                    if (assignments.Any())
                    {
                        // Example: when both lists are non-empty, the message gets the backup
                        // label and the asset label on two separate lines.
                        string groups = string.Join(Environment.NewLine, assignments.ToArray());
                        bool abortDeleteGroup = false;

                        // Only a No answer sets the abort flag. Yes leaves it false.
                        _uiVisualizer.Show(this,
                            new IServices.UIVisualizerService.DialogOptions
                            {
                                Message = string.Format(ResHelper<Res>.Current, ResHelper<Res>.Get("ClientsTree.DeleteGroupContainsAssignedPolicies"), groups),
                                Title = ResHelper<Res>.Get("General.lblDlgWarning"),
                                Buttons = new[]
                                {
                                    new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnYes"),
                                        IServices.UIVisualizerService.CustomDialogResults.Yes),
                                    new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnNo"),
                                        IServices.UIVisualizerService.CustomDialogResults.No)
                                },
                                Icon = "VelleNiaRing_e000_48px_14599_easyicon_net"
                            }, r =>
                            {
                                if (r == IServices.UIVisualizerService.CustomDialogResults.No)
                                {
                                    abortDeleteGroup = true;
                                    return true;
                                }

                                return false;
                            });

                        if (abortDeleteGroup)
                        {
                            return true;
                        }
                    }
                }
            }

            // Reached when no check matched or the user chose to go ahead.
            return false;
        }
        #endregion

        #region CachedItems Method

        private void CachedItems(List<ClientTreeItem> result)
        {
            // Null or empty input leaves the previous cache untouched rather than clearing it. A
            // failed search therefore keeps the old items.
            if (result == null || result.Count == 0)
            {
                return;
            }

            // Remove lost and found if group is empty
            ClientTreeItem lostAndFound = result.Find(x => x.Type == (int)ELEMENT_TYPE.LOSTANDFOUND);
            // `Find` returns only the first lost-and-found entry. It is dropped when no item in
            // the result names its IDParam as ParentIdParam. This changes the caller's list in
            // place.
            if (lostAndFound != null && result.All(x => x.ParentIdParam != lostAndFound.IDParam))
            {
                result.Remove(lostAndFound);
            }

            // The cache is replaced as a whole, not merged.
            _cachedItems.Clear();
            _cachedItems.AddRange(result);
        }
        #endregion


        #region InitSettings Method

        private void InitSettings(dynamic obj)
        {
            // Login data and the license flag are copied now, so the continuation uses the values
            // from this call even if the fields change later.
            List<LoginData> loginData = _loginDatas.ToList();
            bool checkLicenses = _checkLicenses;
            List<CommonServerSettings> result = null;

            // The new connection task is stored in `_settingsTask`. The callback stores the
            // refreshed settings list in `result`.
            _settingsTask = _serviceSettings.UpdateConnectionsAsync(loginData, r =>
                result = r
            );

            _settingsTask.ContinueWith(o =>
            {
                // Runs only if the connection update ran to completion. It searches computers with
                // the default search string and a timeout value of 700.
                var taskSearch = ClientsHelper.SearchAsync(_settings.DefaultSearchString, SearchFor.Computer, (int)SearchOption.All, TimeOut: 700);

                // `WhenAll` over one task turns its result into a one-element array, which is why
                // the next step reads `Result[0]`.
                return Task.WhenAll(taskSearch);
            }, TaskContinuationOptions.OnlyOnRanToCompletion)
            .Unwrap()
            .ContinueWith(t =>
            {
                // This continuation has no options, so it also runs when a step fails or is
                // cancelled. If the connection task fails, the search step is cancelled, `Unwrap`
                // yields a cancelled task, and null is passed. Null keeps the old cache.
                CachedItems(t.Status == TaskStatus.RanToCompletion ? t.Result[0] : null);

                // Uses the flag captured at call time, not the current field.
                if (checkLicenses)
                {
                    _messenger.Publish(new AI.Events.CheckLicenseEvent(loginData.ConvertAll(d => d.Server)));
                }

                // Clears the backing field and raises the change notification, so bindings read
                // `DefaultMenu` again before it is published below.
                _defaultMenu = null;
                NotifyPropertyChanged("DefaultMenu");

                _messenger.Publish(new AI.Events.ReloadMainMenuEvent());
                _messenger.Publish(new AI.Events.CustomMenuChangeEvent(AI.Events.CustomMenuType.AdminMenu, AdminMenu));

                // The custom menu is pushed only while the Default tab is current.
                if (CurrentTree == cTab.Default)
                {
                    _messenger.Publish(new AI.Events.CustomMenuChangeEvent(AI.Events.CustomMenuType.CustomMenu, DefaultMenu));
                }

                // The setup-agent prompt appears at most once. The flag is cleared before the
                // dialog is shown, and only when the connection and role checks pass.
                if (_showSetupAgent)
                {
                    // Needs at least one connected server, a non-exchange-only setup, no master
                    // admin and super-user mode.
                    if (_serviceSettings.Server.Any(s => s.Value.IsConnected && !_serviceSettings.IsExchangeOnly(null)) && !_settings.IsMasterAdmin && IsSuperUserMode)
                    {
                        _showSetupAgent = false;

                        // Skipped when any cached agent already reports DefenseFound equal to 1.
                        // This uses the cache that `CachedItems` just refreshed.
                        if (!_cachedItems.Any(item => ((ELEMENT_TYPE)item.Type == ELEMENT_TYPE.AGENT) && item.HWAData.DefenseReport.DefenseFound == 1))
                        {
                            _uiVisualizer.ShowDialogModel<IClientSetupAgentDialogViewModel>(this, new IServices.UIVisualizerService.DialogOptions
                            {
                                Buttons = null,
                                Title = ResHelper<ControlsResources.Res>.Get("ClientSetupAgentDialog.lblDlgTitel"),
                                Init = o =>
                                {
                                    if (o is IClientSetupAgentDialogViewModel viewModel)
                                    {
                                        // Passes the first server from the settings, or null when
                                        // the server list is empty.
                                        viewModel.Init(_settings.ServerData.Count == 0 ? null : _settings.ServerData[0].Server);
                                    }
                                },
                                IsGlobalScrollViewerEnabled = false
                            });
                        }
                    }
                }

                // Published every time, whether or not the search succeeded.
                _messenger.Publish(new AI.Events.ServerAddedEvent(loginData.ConvertAll(d => d.Server)));

                _messenger.Publish(new AI.Events.RefreshNotificationBarDataEvent());
            });
        }
        #endregion

        #region InitAdminConfigSettings Method

        private void InitAdminConfigSettings(dynamic obj)
        {
            AdminConfigDto adminConfig = null;

            // Picks the settings entry whose ServerName equals the first login's server. `First`
            // throws if there is no login or no matching entry.
            string serverKey = _serviceSettings.Server.First(c => ((CommonServerSettings)c.Value).ServerName == _loginDatas[0].Server).Key;

            // The callback stores the fetched admin configuration in `adminConfig`.
            var task = _serviceSettings.GetSettingsAsync(serverKey, sPara: r => adminConfig = r);

            task.ContinueWith(t =>
            {
                // Runs only after the settings request ran to completion. The callback stores the
                // licensing state on that server and publishes an update.
                var taskLicensingInfo = LicensingHelper.RequestLicensingInfoAsync(r =>
                {
                    _serviceSettings.Server[serverKey].LicensingState = r;
                    _messenger.Publish(new AI.Events.LicensingUpdatedEvent(_serviceSettings.Server));
                },
                sPara: serverKey);

                // The returned task is not unwrapped. The next step waits only for this
                // continuation, which finishes once the request task is returned, not when the
                // request completes.
                return taskLicensingInfo;
            }, TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t =>
                {
                    // The registration info is requested the same way. Its callback also publishes
                    // a licensing update for all servers.
                    var taskRegistrationInfo = LicensingHelper.RequestLicensingRegInfoAsync(r =>
                    {
                        _serviceSettings.Server[serverKey].LicensingRegInfo = r;
                        _messenger.Publish(new AI.Events.LicensingUpdatedEvent(_serviceSettings.Server));
                    },
                    sPara: serverKey);

                    return taskRegistrationInfo;
                }, TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t =>
                {
                    // Replaces `_settingsTask` with the service-state refresh. Its callback first
                    // publishes the rights event, then the service-state event.
                    _settingsTask = _serviceSettings.UpdateServiceStateAsync(false, r =>
                    {
                        _messenger.Publish(new AI.Events.InitControlCenterRightsEvent());
                        _messenger.Publish(new AI.Events.ServiceStateEvent(_serviceSettings.Server));
                    });
                }, TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t =>
                {
                    // No continuation options here, so this step runs even when an earlier step
                    // failed or was cancelled. It reads the same entry again by key.
                    CommonServerSettings setting = _serviceSettings.Server[serverKey];

                    // Exchange products and disconnected servers skip the contract and update
                    // handling entirely.
                    if (setting.IsConnected && setting.ProductType != AppliedServerProduct.Exchange)
                    {
                        _serviceSettings.SetLastContract(serverKey);

                        // Suppression lasts only for the version it was saved for. Example: with
                        // "1.2" saved and an update to "1.3" available, the flag is cleared and
                        // the dialog shows again.
                        if (setting.MmsUpdateState?.UpdateAvailable == true && _settings.DonNotShowMmsUpdateInfo &&
                            !string.Equals(setting.UpdateMmsVersion.ToString(), _settings.NewMmsUpdateVersion))
                        {
                            _settings.DonNotShowMmsUpdateInfo = false;
                        }

                        if (setting.MmsUpdateState?.UpdateAvailable == true && !_settings.DonNotShowMmsUpdateInfo)
                        {
                            // Copied into a local so the button callbacks and the title lookup use
                            // this server's name.
                            string serverName = setting.ServerName;

                            // The title comes from the display name of the login whose server
                            // matches. `First` throws if none does.
                            _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this, new IServices.UIVisualizerService.DialogOptions
                            {
                                Message = string.Format(CultureInfo.CurrentCulture, ResHelper<Res>.Get("ClientsTree.NewMmsVersionAvailable"), serverName),
                                Title = _loginDatas.First(s => s.Server == serverName).DisplayName,
                                Init = o =>
                                {
                                    if (o is IYesNoSaveDialogViewModel viewModel)
                                    {
                                        viewModel.Init(string.Format(CultureInfo.CurrentCulture, ResHelper<Res>.Get("ClientsTree.NewMmsVersionAvailable"), serverName),
                                        Application.Current.FindResource("Vellenia-Glyph-Info")?.ToString(), ResHelper<Res>.Get("ClientsTree.ChangelogUri"),
                                        ResHelper<Res>.Get("ClientsTree.Changelog"));
                                    }
                                },
                                Buttons = new[]
                                {
                                    new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnRemindLater"), IServices.UIVisualizerService.CustomDialogResults.No),
                                    new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnDoUpdate"), () =>
                                    {
                                        // Publishes the request-finished event and stores the same
                                        // value in the server's Error, both tied to the server
                                        // name captured above.
                                        _messenger.Publish(new AI.Events.AdminServiceEvent(serverName, ApiModels.MmsRequestError.MmsSecurityUpdateRequestFinished));
                                        setting.Error = ApiModels.MmsRequestError.MmsSecurityUpdateRequestFinished;
                                    }, IServices.UIVisualizerService.CustomDialogResults.Yes),
                                    new IServices.UIVisualizerService.DialogButton(ResHelper<Res>.Get("General.btnRemindLater"), (o, b) =>
                                    {
                                        // Only when the user ticked the save option is the
                                        // reminder suppressed, and it is stored together with the
                                        // current update version for the check above. Returning
                                        // true is the callback's result in every case.
                                        if ((o as IYesNoSaveDialogViewModel)?.SaveSelection == true)
                                        {
                                            _settings.DonNotShowMmsUpdateInfo = true;
                                            _settings.NewMmsUpdateVersion = setting.UpdateMmsVersion.ToString();
                                        }
                                        return true;
                                    })
                                },
                                VerticalOffset = 52
                            });
                        }
                    }
                });
        }

        #endregion
    }

}
