/*
 * Drives the internet control policy page: it loads the settings of the selected tree nodes
 * through the admin service, keeps the loaded result as a baseline beside an editable copy, and
 * sends either the diff or the full settings back. The baseline also supplies a per-field conflict
 * flag, shown only when the base class makes conflicting items visible. These flags are computed
 * properties, so every load or reset must raise them afterwards. A weekly time grid is edited
 * through a context menu whose Allow and Deny commands rewrite the day fields of the selected
 * cells.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views;


namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// Exported through MEF under its interface; NonShared gives each import its own instance, so
    /// each one builds its own view and keeps its own settings and baseline.
    /// </summary>
    [Export(typeof(IInternetControlViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class InternetControlViewModel : ViewManageable, IInternetControlViewModel
    {
        /// <summary>
        /// All three commands are assigned in the constructor. EditCommand opens the grid context
        /// menu, and DenyCommand and AllowCommand act on the selected grid cells.
        /// </summary>
        public ICommand EditCommand { get; private set; }
        public ICommand DenyCommand { get; private set; }
        public ICommand AllowCommand { get; private set; }

        /// <summary>
        /// The field is readonly, so this object is never swapped; loads and resets refill it
        /// through Replace, which keeps bindings on Settings pointing at the same instance.
        /// </summary>
        private readonly InternetControlSettingsViewModel _internetControlSettings = new InternetControlSettingsViewModel(InternetControlSettings.GetDefault());
        /// <summary>
        /// Filled on the first read of ContextMenu and reused after that.
        /// </summary>
        private List<MenuItemModel> _contextMenu;

        /// <summary>
        /// The last non-null result from RefreshTask, or null after a reset for an invalid
        /// selection. It is the baseline for diffs and the source of every conflict flag.
        /// </summary>
        public GetInternetControlSettingsResult OldSettings
        {
            get { return GetValue<GetInternetControlSettingsResult>(); }
            private set { SetValue(value); }
        }

        public InternetControlSettingsViewModel Settings
        {
            get { return this._internetControlSettings; }
        }

        /// <summary>
        /// Set in ApplyClientTreeSelection when any selected client tree item reports IsLimaAgent.
        /// </summary>
        public bool IsLinuxClientSelected
        {
            get { return GetValue(false); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// True when any selected server name lacks the InternetGuard capability in the service
        /// settings.
        /// </summary>
        public bool IsUnsupportedClientSelected
        {
            get { return GetValue(false); }
            private set { SetValue(value); }
        }

        public string StatusText
        {
            get { return GetValue(String.Empty); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// True only when a current item exists, its type can have children and exactly one
        /// Windows, Linux or Mac node is selected. It is computed, so ApplyClientTreeSelection
        /// raises it by hand.
        /// </summary>
        public bool IsDefaultMode
        {
            get { return CurrentTreeItem != null && CurrentTreeItem.Current.Type.CanHaveChildren() && CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1; }
        }

        /// <summary>
        /// RefreshTask loads only when at least one selected Windows node is not Unassigned.
        /// Otherwise it resets to defaults.
        /// </summary>
        protected override bool IsSelectionValid
        {
            get { return CurrentTreeItem.SelectedWindowsNodes.Any(item => item.Type != NetgroupType.Unassigned); }
        }

        /// <summary>
        /// Each conflict flag needs a loaded baseline, the matching flag in that result and
        /// IsConflictingItemsVisible from the base. Any change to one of these inputs needs
        /// NotifyConflictFlagsChanged to reach the bindings.
        /// </summary>
        public Boolean IsActivateUsingTimeConflictVisible
        {
            get { return OldSettings != null && OldSettings.ActivateUsingTimeConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxFridayConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxFridayConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxMondayConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxMondayConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxMonthConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxMonthConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxSaturdayConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxSaturdayConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxSundayConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxSundayConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxThursdayConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxThursdayConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxTuesdayConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxTuesdayConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxWednesdayConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxWednesdayConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsMaxWeekConflictVisible
        {
            get { return OldSettings != null && OldSettings.MaxWeekConflict && IsConflictingItemsVisible; }
        }

        public Boolean IsStateConflictVisible
        {
            get { return OldSettings != null && OldSettings.StateConflict && IsConflictingItemsVisible; }
        }

        /// <summary>
        /// Built once on first read. The constructor has already set DenyCommand and AllowCommand,
        /// so the cached items hold the live commands.
        /// </summary>
        public IEnumerable<MenuItemModel> ContextMenu
        {
            get
            {
                if (_contextMenu != null) return _contextMenu;

                _contextMenu = new List<MenuItemModel>();

                // Deny Time
                _contextMenu.Add(new MenuItemModel("Id-InternetControlView.DenyTime", ResHelper<Res>.Get("InternetControlView.DenyTime"), DenyCommand));
                // Allow Time
                _contextMenu.Add(new MenuItemModel("Id-InternetControlView.AllowTime", ResHelper<Res>.Get("InternetControlView.AllowTime"), AllowCommand));
                
                return _contextMenu;
            }
        }

        /// <summary>
        /// True when AuditHttp is false or null while State holds a value other than None; for
        /// example, AuditHttp null with State Client gives true, and AuditHttp true always gives
        /// false.
        /// </summary>
        public Boolean AuditHttpWarningActive
        {
            get { return Settings != null && (Settings.AuditHttp != true && Settings.State != UserType.None && Settings.State != null); }
        }

        /// <summary>
        /// Offers Off, Client and User only; None is absent from the list. The element type is
        /// nullable to match Settings.State, which can be null.
        /// </summary>
        private readonly ObservableCollection<UserType?> _stateCollection = new ObservableCollection<UserType?> { UserType.Off, UserType.Client, UserType.User };

        public ObservableCollection<UserType?> StateCollection
        {
            get { return this._stateCollection; }
        }

        /// <summary>
        /// The base receives a new InternetControlView. DataContext is set last, after every
        /// command exists, so bindings never see null commands.
        /// </summary>
        [ImportingConstructor]
        public InternetControlViewModel(
            IMessenger messenger,
            IViewSaveProxy saveProxy,
            IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync,
            IAdminServiceProvider adminService,
            IModuleContextService moduleService,
            IAdminSettings settings) :
            base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new InternetControlView())
        {
            // Every command requires write mode. Deny and Allow also need a selected grid cell,
            // ApplyClientForGroup needs exactly one selected client that is an agent, and ApplyAll
            // needs a current node that is not an agent.
            EditCommand = new DelegateCommand(OnEdit, _ => IsWriteMode);
            DenyCommand = new DelegateCommand(OnDeny, _ => IsWriteMode && HasGridItemSelected());
            AllowCommand = new DelegateCommand(OnAllow, _ => IsWriteMode && HasGridItemSelected());

            ApplyCommand = new DelegateCommand(OnApply, _ => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, _ => IsWriteMode && CurrentTreeItem.SelectedClientTreeItems.Count == 1 && CurrentTreeItem.SelectedClientTreeItems.First().Type.IsAgent());
            ApplyAllCommand = new DelegateCommand(OnApplyAll, _ => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());
            RejectCommand = new DelegateCommand(OnReject, _ => IsWriteMode);

            View.DataContext = this;
        }

        /// <summary>
        /// Sets the prompt shown on leaving the module. It is non-empty only when settings are
        /// loaded, write mode is on and the diff between baseline and edits is non-null.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            if (OldSettings != null && IsWriteMode && 
                ObjectComparer.CreateDiff(OldSettings.Settings, Settings.InternetControlItem) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<Controls.Resources.Res>.Get("Common.MsgTextSaveSettings");
            }
            else
            {
                _moduleService.ChangeModuleMessage = String.Empty;
            }
        }

        /// <summary>
        /// Both client flags are computed from the event before the base handler runs.
        /// IsDefaultMode is raised after it, so listeners read it once the base handling is done.
        /// </summary>
        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            IsLinuxClientSelected = e.Param.SelectedClientTreeItems.Any(client => client.Type.IsLimaAgent());
            IsUnsupportedClientSelected = e.Param.ServerNames.Any(s => !_serviceSettings.HasCapabilities(s, Capabilities.InternetGuard));

            base.ApplyClientTreeSelection(e);

            NotifyPropertyChanged(() => IsDefaultMode);
        }

        /// <summary>
        /// Raises the properties that read OldSettings, Settings or ConflictingItems, which a load
        /// and a reset both change.
        /// </summary>
        private void NotifyConflictFlagsChanged()
        {
            NotifyPropertyChanged(() => IsSettingsEnabled, 
                                  () => IsActivateUsingTimeConflictVisible,
                                  () => IsMaxFridayConflictVisible,
                                  () => IsMaxMondayConflictVisible,
                                  () => IsMaxMonthConflictVisible,
                                  () => IsMaxSaturdayConflictVisible,
                                  () => IsMaxSundayConflictVisible,
                                  () => IsMaxThursdayConflictVisible,
                                  () => IsMaxTuesdayConflictVisible,
                                  () => IsMaxWednesdayConflictVisible,
                                  () => IsMaxWeekConflictVisible,
                                  () => IsStateConflictVisible);
        }

        /// <summary>
        /// Yields a single task. With a valid selection it asks the service for the settings of all
        /// selected Windows nodes, naming the current server group as the selected item; otherwise
        /// it queues a reset on the UI sync context.
        /// </summary>
        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                yield return _adminService.InvokeAsync<GetSettingsParam, GetInternetControlSettingsResult>(aService => aService.BeginGetInternetControlSettings, aService => aService.EndGetInternetControlSettings, new GetSettingsParam
                                                                                                        {
                                                                                                            AllItems = CurrentTreeItem.SelectedWindowsNodes.ToIDsParam(),
                                                                                                            SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.ServerGroup).IDParam
                                                                                                        }, (result) =>
                        {
                            // A null result leaves the baseline, the edits and the conflicts as
                            // they were.
                            if (result != null)
                            {
                                OldSettings = result;
                                // The edit copy is rebuilt as a new InternetControlSettings from
                                // result.Settings, not handed result.Settings itself, and the diff
                                // is taken against OldSettings.Settings.
                                Settings.Replace(new InternetControlSettings(result.Settings));

                                StatusText = result.SettingsApplied
                                                 ? ResHelper<Controls.Resources.Res>.Get("Common.MsgSettingsAllApply")
                                                 : ResHelper<Controls.Resources.Res>.Get("Common.MsgSettingsNotAllApply");

                                // Select is lazy, so each conflicting client gets its alias,
                                // looked up by server name, while ReplaceRange enumerates the
                                // sequence.
                                ConflictingItems.ReplaceRange(result.ConflictingClients.Select(diff =>
                                    {
                                        diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                        return diff;
                                    }));

                                // Raised after the baseline and the conflict list are both
                                // updated, because the flags read both.
                                NotifyConflictFlagsChanged();
                            }
                        });
            }
            else
            {
                yield return _uiSync.Execute(() =>
                    {
                        // Clearing the baseline makes every conflict flag false and makes
                        // SetChangeModuleMessage report no pending change.
                        OldSettings = null;
                        Settings.Replace(new InternetControlSettings(InternetControlSettings.GetDefault()));
                        ConflictingItems.Clear();
                        NotifyConflictFlagsChanged();
                    });
            }
        }

        /// <summary>
        /// The default ApplyType sends only the diff between baseline and edits, which needs
        /// OldSettings to be loaded. Any other type sends the full edited settings. A null diff
        /// ends the iterator at once: no service call, no refresh and no change to the module
        /// message.
        /// </summary>
        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            var settings = applyType != default(ApplyType) ? Settings.InternetControlItem : ObjectComparer.CreateDiff(OldSettings.Settings, Settings.InternetControlItem);
            if (settings == null) yield break;

            // Cleared before the send, because the pending edits are about to be saved.
            _moduleService.ChangeModuleMessage = string.Empty;
            
            // Explicit netgroupIDs win. Without them, Custom targets the client's siblings and
            // every other type targets all selected Windows, Linux and Mac nodes.
            var param = new ApplySettingsByIDParam<InternetControlSettings>
                             {
                                 NetgroupIDs = netgroupIDs ?? (applyType == ApplyType.Custom ? CurrentTreeItem.ClientSiblings.ToIDsParam() : CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam()),
                                 PayLoad = settings
                             };

            yield return _adminService.InvokeAsync(aService => aService.BeginApplyInternetControlSettings, aService => aService.EndApplyInternetControlSettings, param);

            // Reloads after the apply so the baseline, status text and conflicts match what the
            // server now holds, and later diffs start from it.
            yield return _adminService.InvokeAsync(RefreshTask(), () => { });
        }

        /// <summary>
        /// Expects MapEventArgs whose CommandArgument is a RadContextMenu. The cached menu items
        /// are attached only if the menu has none, then the menu opens.
        /// </summary>
        private void OnEdit(object obj)
        {
            var eventargs = obj as MapEventArgs;
            var menu = eventargs == null ? null : eventargs.CommandArgument as Telerik.Windows.Controls.RadContextMenu;
            if (menu.ItemsSource == null)
            {
                menu.ItemsSource = ContextMenu;
            }
            menu.IsOpen = true;
        }

        /// <summary>
        /// Returns false when the view is not an InternetControlView, which also disables Deny and
        /// Allow.
        /// </summary>
        private bool HasGridItemSelected()
        {
            var view = View as InternetControlView;
            return view != null && view.grid.SelectedCells.Count > 0;
        }

        private void OnAllow(object obj)
        {
            var view = View as InternetControlView;

            foreach (var item in view.grid.SelectedCells)
            {
                // One is subtracted because the first grid column is not a day: column 1 gives
                // Monday (0) and column 7 gives Sunday (6). For example, a cell in column 3 gives
                // 2 and sets Wednesday. Index -1 and any other value match no branch, so that cell
                // is skipped.
                var columnIndex = view.grid.Columns.IndexOf(item.Column) - 1;
                var sourceItem = item.Item as InternetTimeItemViewModel;
                if (columnIndex == 0)
                {
                    sourceItem.Monday = RestrictedState.Allowed;
                    continue;
                }
                if (columnIndex == 1)
                {
                    sourceItem.Tuesday = RestrictedState.Allowed;
                    continue;
                }
                if (columnIndex == 2)
                {
                    sourceItem.Wednesday = RestrictedState.Allowed;
                    continue;
                }
                if (columnIndex == 3)
                {
                    sourceItem.Thursday = RestrictedState.Allowed;
                    continue;
                }
                if (columnIndex == 4)
                {
                    sourceItem.Friday = RestrictedState.Allowed;
                    continue;
                }
                if (columnIndex == 5)
                {
                    sourceItem.Saturday = RestrictedState.Allowed;
                    continue;
                }
                if (columnIndex == 6)
                {
                    sourceItem.Sunday = RestrictedState.Allowed;
                    continue;
                }
            }
            // Clearing the selection empties SelectedCells, so HasGridItemSelected turns false and
            // both Deny and Allow become unavailable until cells are picked again.
            view.grid.SelectedCells.Clear();
        }

        /// <summary>
        /// Same column-to-day mapping as OnAllow, but sets each day to Restricted.
        /// </summary>
        private void OnDeny(object obj)
        {
            var view = View as InternetControlView;
            foreach (var item in view.grid.SelectedCells)
            {
                var columnIndex = view.grid.Columns.IndexOf(item.Column) - 1;
                var sourceItem = item.Item as InternetTimeItemViewModel;
                if (columnIndex == 0)
                {
                    sourceItem.Monday = RestrictedState.Restricted;
                    continue;
                }
                if (columnIndex == 1)
                {
                    sourceItem.Tuesday = RestrictedState.Restricted;
                    continue;
                }
                if (columnIndex == 2)
                {
                    sourceItem.Wednesday = RestrictedState.Restricted;
                    continue;
                }
                if (columnIndex == 3)
                {
                    sourceItem.Thursday = RestrictedState.Restricted;
                    continue;
                }
                if (columnIndex == 4)
                {
                    sourceItem.Friday = RestrictedState.Restricted;
                    continue;
                }
                if (columnIndex == 5)
                {
                    sourceItem.Saturday = RestrictedState.Restricted;
                    continue;
                }
                if (columnIndex == 6)
                {
                    sourceItem.Sunday = RestrictedState.Restricted;
                    continue;
                }
            }
            // Clears the selection, with the same effect on Deny and Allow as in OnAllow.
            view.grid.SelectedCells.Clear();
        }
    }
    
}
