/*
 * A view model for a device-control policy page. It loads device access settings and a whitelist
 * of device exceptions for the nodes selected in the client tree. It lets the user add, edit and
 * delete whitelist rules through dialogs, and sends changes back through the admin service. Tree
 * selection events pass through ApplyClientTreeSelection, which sets platform flags and the grid
 * columns. The RefreshTask and ApplyTask overrides yield the service calls: refresh stores the
 * fetched result in OldSettings and copies it into the editable Settings, and apply compares the
 * two. The command guards read the whitelist selection held in _selectedWhitelistItems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels;
using Access = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevice.Access;
using DeviceType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice.Type;
using Key = System.Windows.Input.Key;
using Task = System.Threading.Tasks.Task;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// Exported under IDeviceControlViewModel with NonShared creation, so each import gets its own
    /// instance with its own OldSettings, Settings and selection state.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IDeviceControlViewModel))]
	[System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public sealed class DeviceControlViewModel : ViewManageable, IDeviceControlViewModel
    {
        #region Properties
        /// <summary>
        /// Property paths of the whitelist grid columns, rebuilt on every tree selection; group
        /// nodes get one more column than single clients.
        /// </summary>
        private ObservableCollectionEx<string> _usedColumns = new ObservableCollectionEx<string>();
        public ObservableCollectionEx<string> UsedColumns { get { return _usedColumns; } }

        /// <summary>
        /// False until a result has been loaded; otherwise it needs both the loaded conflict flag
        /// and the inherited conflict visibility, and it is re-announced at the end of each refresh
        /// because it depends on OldSettings.
        /// </summary>
        public bool IsAskNotifyConflictVisible
        {
            get { return OldSettings != null && OldSettings.AskNotifyConflict && IsConflictingItemsVisible; }
        }

        public bool IsTypeConflictVisible
        {
            get { return OldSettings != null && OldSettings.TypeConflict && IsConflictingItemsVisible; }
        }

        /// <summary>
        /// The last settings result as fetched from the server, kept unedited as the baseline for
        /// change detection in SetChangeModuleMessage and ApplyTask; set to null when the selection
        /// cannot be loaded.
        /// </summary>
        public GetDeviceControlSettingsResult OldSettings
        {
            get { return GetValue<GetDeviceControlSettingsResult>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// Choice lists for the access and state pickers, in display order; the element types are
        /// nullable.
        /// </summary>
        private readonly ObservableCollection<Server.Infrastructure.Models.TabClientdevice.Access?> _accessCollection = new ObservableCollection<Access?> { Access.AllowAll, Access.DenyRead, Access.DenyWrite, Access.DenyBoth };
        public ObservableCollection<Server.Infrastructure.Models.TabClientdevice.Access?> AccessCollection { get { return _accessCollection; } }

        private readonly ObservableCollection<UserType?> _stateCollection = new ObservableCollection<UserType?> { UserType.Off, UserType.Client, UserType.User, UserType.Common };
        public ObservableCollection<UserType?> StateCollection { get { return _stateCollection; } }

        public System.Windows.Input.ICommand NewCommand { get; private set; }
        public System.Windows.Input.ICommand EditCommand { get; private set; }
        public System.Windows.Input.ICommand DeleteCommand { get; private set; }
        public System.Windows.Input.ICommand DeleteTimeConstraintCommand { get; private set; }
        public System.Windows.Input.ICommand WhitelistSelectionChangedCommand { get; private set; }

        /// <summary>
        /// Starts from the defaults so bindings have data before the first refresh; later loads
        /// call Replace on this same readonly instance rather than swapping it, so bound controls
        /// keep their source object.
        /// </summary>
        private readonly DeviceControlSettingsItemViewModel _deviceControlSettings = new DeviceControlSettingsItemViewModel(DeviceControlSettings.GetDefaults());
        public DeviceControlSettingsItemViewModel Settings { get { return _deviceControlSettings; } }

        /// <summary>
        /// Set in ApplyClientTreeSelection when any selected tree item is a Lima agent; defaults to
        /// false.
        /// </summary>
        public bool IsLinuxClientSelected
        {
            get { return GetValue(() => false); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// True when any selected server lacks the Lima capability.
        /// </summary>
        public bool IsUnsupportedClientSelected
        {
            get { return GetValue(() => false); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// Rows currently selected in the whitelist grid, filled by OnWhitelistSelectionChanged and
        /// emptied after each refresh; the Edit and Delete guards read it.
        /// </summary>
        private readonly ObservableCollectionEx<DeviceExceptionItemViewModel> _selectedWhitelistItems = new ObservableCollectionEx<DeviceExceptionItemViewModel>();

        public bool IsItemSelected { get { return _selectedWhitelistItems.Any(); } }

        /// <summary>
        /// Valid when at least one selected Windows node is not an exchange item; if only exchange
        /// items are selected this is false, and RefreshTask loads the defaults instead of asking
        /// the server.
        /// </summary>
        protected override bool IsSelectionValid
        {
            get { return CurrentTreeItem.SelectedWindowsNodes.Any(item => item.Type != NetgroupType.NetgroupIDExchangeItem); }
        }

	    public string StatusText
	    {
		    get { return GetValue(String.Empty); }
			private set { SetValue(value); }
	    }

		/// <summary>
		/// Requires a current node that can have children and exactly one selected Windows, Linux
		/// or Mac node; selecting two such nodes makes it false.
		/// </summary>
		public bool IsDefaultMode
	    {
		    get
		    {
			    return CurrentTreeItem != null &&
			           CurrentTreeItem.Current.Type.CanHaveChildren() &&
			           CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1;
		    }
	    }

		/// <summary>
		/// True when any whitelist row is flagged Undef; false for an empty whitelist.
		/// </summary>
		public bool ShowUndefInfo
		{
			get
			{
				return Settings != null && Settings.WhitelistItems.Any(w => w.Undef);
			}
		}

        /// <summary>
        /// The getter clears and rebuilds the same three entries on every read, so repeated reads
        /// never pile up items, and labels are fetched from resources anew each time.
        /// </summary>
        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();
        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.btnAdd",
                    ResHelper<Res>.Get("Common.btnAdd"), NewCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.Edit",
                    ResHelper<Res>.Get("Common.Edit"), EditCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.Delete",
                    ResHelper<Res>.Get("Common.Delete"), DeleteCommand));
                return _contextMenu;
            }
        }

        public ObservableCollectionEx<DeviceExceptionItemViewModel> SelectedWhitelistItems { get { return _selectedWhitelistItems; } }
        #endregion

        /// <summary>
        /// Wires each command with a can-execute guard; every guard requires write mode, and New is
        /// also blocked while the settings type is Common.
        /// </summary>
        [System.ComponentModel.Composition.ImportingConstructor]
        public DeviceControlViewModel(IMessenger messenger, IViewSaveProxy saveProxy,
                                     IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings,
                                     IUISyncContext uiSync, IAdminServiceProvider adminService,
                                     IModuleContextService moduleService, IAdminSettings settings)
            : base(
                messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync,
                new DeviceControlView())
        {
            NewCommand =
                new DelegateCommand(
                    OnNewRule, (o) => IsWriteMode && Settings != null && (Settings.Type != UserType.Common));
            // Edit needs exactly one selected row; when no group is selected, that row must be
            // defined for the selected netgroup, so rules coming from elsewhere cannot be edited
            // on a single client.
            EditCommand =
                new DelegateCommand(OnEdit, (o) => IsWriteMode &&
                                                  _selectedWhitelistItems.Count == 1 &&
                                                  (IsGroupSelected ||
                                                   _selectedWhitelistItems.All(
                                                       item => item.Item.IsDefinedForSelectedNetgroupID)));
            // Same rule as Edit, but any number of rows above zero may be selected.
            DeleteCommand =
                new DelegateCommand(OnDelete, (o) => IsWriteMode &&
                                                    _selectedWhitelistItems.Count > 0 &&
                                                    (IsGroupSelected ||
                                                     _selectedWhitelistItems.All(
                                                         item => item.Item.IsDefinedForSelectedNetgroupID)));
            ApplyCommand =
                new DelegateCommand(OnApply, (o) => IsWriteMode);
            // Applying a client's settings to its group is offered only when exactly one tree item
            // is selected and it is an agent.
            ApplyClientForGroupCommand =
                new DelegateCommand(OnApplyGroup, (o) =>
                                     IsWriteMode &&
                                     CurrentTreeItem.SelectedClientTreeItems.Count == 1 &&
                                     CurrentTreeItem.SelectedClientTreeItems.First().Type.IsAgent());
            // Apply-all is disabled when the current node is itself an agent.
            ApplyAllCommand =
                new DelegateCommand(OnApplyAll, (o) =>
                                     IsWriteMode &&
                                     !CurrentTreeItem.Current.Type.IsAgent());
            RejectCommand =
                new DelegateCommand(OnReject, (o) => IsWriteMode);
            WhitelistSelectionChangedCommand = new DelegateCommand(OnWhitelistSelectionChanged);
            DeleteTimeConstraintCommand = new DelegateCommand(OnDeleteTimeConstraint);

            // Set after all commands are assigned, so the view's bindings resolve to existing
            // command objects.
            View.DataContext = this;
        }

        /// <summary>
        /// A non-null diff between the loaded settings and the edited copy means unsaved edits, so
        /// a save prompt is set for the module change; with nothing loaded, read-only mode, or no
        /// difference, the message is cleared.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            if (OldSettings != null && IsWriteMode && ObjectComparer
                .CreateDiff(OldSettings.Settings, Settings.DeviceControlSettingsItem) != null)
            {
	            _moduleService.ChangeModuleMessage =
		            ResHelper<Res>.Get("Common.MsgTextSaveSettings");
            }
            else
            {
                _moduleService.ChangeModuleMessage = String.Empty;
            }
        }

        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            // Both flags are computed from the event before the base handler runs.
            IsLinuxClientSelected = e.Param.SelectedClientTreeItems.Any(client => client.Type.IsLimaAgent());
            IsUnsupportedClientSelected = e.Param.ServerNames.Any(s => !_serviceSettings.HasCapabilities(s, Capabilities.Lima));

            base.ApplyClientTreeSelection(e);

            // Group nodes show an extra column bound through the dotted path
            // Item.IsDefinedForSelectedNetgroupID; single clients get only the four shared
            // columns.
            if (e.Param.Current.Type.CanHaveChildren())
            {
                UsedColumns.ReplaceRange(new List<string>
                {
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.AccessString),
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.Item) + "." + PropertyNameHelper.GetPropertyName<DeviceExceptionItem>(u => u.IsDefinedForSelectedNetgroupID),
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.Description),
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.ExceptionID),
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.ExceptionType)
                });
            }
            else
            {
                UsedColumns.ReplaceRange(new List<string>
                {
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.AccessString),
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.Description),
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.ExceptionID),
                    PropertyNameHelper.GetPropertyName<DeviceExceptionItemViewModel>(u => u.ExceptionType)
                });
            }
            // Raised after the base call, since IsDefaultMode reads the current tree item that the
            // base handler updates.
            NotifyPropertyChanged(() => IsDefaultMode);
        }

        /// <summary>
        /// An iterator, so nothing runs until it is enumerated; the tasks are yielded in order. A
        /// valid selection requests settings for all selected Windows nodes plus the current
        /// Windows group.
        /// </summary>
        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                yield return _adminService.InvokeAsync<GetSettingsParam, GetDeviceControlSettingsResult>(
                    s => s.BeginGetDeviceControlSettings,
                    s => s.EndGetDeviceControlSettings,
                    new GetSettingsParam
                    {
                        AllItems = CurrentTreeItem.SelectedWindowsNodes.ToIDsParam(),
						SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.NetgroupIDWindowsGroup).IDParam
                    }, (r =>
                        {
                            // A null result or null settings leave OldSettings, Settings and
                            // conflicts as they were; the selection is still cleared below.
                            if (r != null && r.Settings != null)
                            {
                                OldSettings = r;

								// Each device type in the list that has no entry yet, except WPD,
								// gets a DenyBoth entry with no start or end date. For example,
								// with no Printer entry a Printer DenyBoth row is added, but a
								// missing WPD entry is never added.
								var itemsClone = new DeviceControlSettingsItemViewModel(r.Settings);
	                            DeviceType[] deviceTemplates = new DeviceType[]
		                            {
			                            DeviceType.CDDVD,
			                            DeviceType.Floppy,
			                            DeviceType.Printer,
			                            DeviceType.CDC,
			                            DeviceType.WPD,
			                            DeviceType.Wireless
		                            };
	                            for (int i = 0; i < deviceTemplates.Length; i++)
	                            {
		                            DeviceType deviceType = deviceTemplates[i];
		                            if (deviceType != DeviceType.WPD && !itemsClone.Data.Any(item => item.DeviceType == deviceType))
		                            {
			                            itemsClone.DeviceControlSettingsItem.DeviceAccess.Add(new DeviceControlClientDeviceItem
				                            {
					                            Access = Access.DenyBoth,
					                            DeviceType = deviceType,
					                            StartDate = null,
					                            EndDate = null
				                            });
		                            }
	                            }
                                // The defaults are in the result before it is copied, so they
                                // are shown, and the unchanged page is not taken as edited.
                                Settings.Replace(new DeviceControlSettings(r.Settings));

								// Chooses the all-applied or not-all-applied message by the
								// result's SettingsApplied flag.
								StatusText = r.SettingsApplied ? ResHelper<Res>.Get("Common.MsgSettingsAllApply") : ResHelper<Res>.Get("Common.MsgSettingsNotAllApply");
                                // Re-announced because enabling depends on the freshly loaded
                                // state.
                                NotifyPropertyChanged(() => IsSettingsEnabled);

	                            // Each conflicting client gets its display alias from its server
	                            // name before the list is replaced; the result objects themselves
	                            // are modified.
	                            ConflictingItems.ReplaceRange(r.ConflictingClients.Select(diff =>
		                            {
			                            diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
			                            return diff;
		                            }));
                            }
                        }));
            }
            else
            {
                // Without a valid selection the reset runs through the UI sync context: no
                // baseline, default settings, and no conflicts.
                yield return _uiSync.Execute(() =>
                    {
                        OldSettings = null;
                        Settings.Replace(
                            new DeviceControlSettings(
                                DeviceControlSettings.GetDefaults()));
                        ConflictingItems.Clear();
                    });
            }

            // Reached after the branch's yield, so the selection is cleared on both paths, and
            // properties that depend on it or on OldSettings are re-announced.
            _selectedWhitelistItems.Clear();
            NotifyPropertyChanged(() => IsItemSelected, () => IsAskNotifyConflictVisible, () => IsTypeConflictVisible);
        }

        /// <summary>
        /// For group and all-node applies the whole edited item is sent; for a client apply only
        /// the diff against OldSettings is sent. A null diff sends nothing and skips the refresh.
        /// </summary>
        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            var diff = applyType != ApplyType.Client
                           ? Settings.DeviceControlSettingsItem
                           : ObjectComparer.CreateDiff(OldSettings.Settings, Settings.DeviceControlSettingsItem);

            if (diff != null)
            {
                yield return _adminService.InvokeAsync(
                    s => s.BeginApplyDeviceControlSettings,
                    s => s.EndApplyDeviceControlSettings,
                    new ApplySettingsByIDParam<DeviceControlSettings>
                    {
                        NetgroupIDs = netgroupIDs ??
                                      (applyType == ApplyType.Group
                                           ? CurrentTreeItem.ClientSiblings.ToIDsParam()
                                           : CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam()),
                        PayLoad = diff,
                        ApplyForGroup = applyType != ApplyType.Client
                    });
                // Reloads from the server after applying, so OldSettings becomes the new baseline
                // and a later diff starts from the saved state.
                yield return _adminService.InvokeAsync(RefreshTask(), () => { });
            }
        }

        /// <summary>
        /// Edits a copy of the first selected row, so cancelling leaves the original untouched.
        /// </summary>
        private void OnEdit(object obj)
        {
            var currentViewModel = _selectedWhitelistItems.First();
            var newViewModel = new DeviceExceptionItemViewModel(
                new DeviceExceptionItem(currentViewModel.Item));

            _uiVisualizer.ShowDialogModel<INewDeviceRuleDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Module.PolicyManager.Resources.Res>.Get("NewDeviceRuleDialog.TitleEdit"),
                Init = (o) => (o as INewDeviceRuleDialogViewModel).Init(newViewModel,
                    CurrentTreeItem.SelectedWindowsClients.Where(item => item.Type != NetgroupType.NetgroupIDWindowsStation),
                    CurrentTreeItem.ReadTenants()),
                Click = (o, b) =>
                {
                    // Buttons other than commit return true at once; an invalid dialog model
                    // returns false.
                    if (!(b.IsCommit())) { return true; }
                    if (o is INewDeviceRuleDialogViewModel && (o as INewDeviceRuleDialogViewModel).IsValid)
                    {
                        // A changed rule is recorded as the original flagged Deleted plus the copy
                        // added as a new row; if the copy equals the original, nothing changes.
                        if (!currentViewModel.Item.Equals(newViewModel.Item))
                        {
                            currentViewModel.Undef = false;
                            currentViewModel.Deleted = true;

                            newViewModel.Added = true;
                            newViewModel.Undef = false;
                            Settings.WhitelistItems.Add(newViewModel);
                        }

                        return true;
                    }
                    return false;
                }
            });
        }

        /// <summary>
        /// A new rule starts blocked and active, for CD/DVD devices, with the ExceptionID "*".
        /// </summary>
        private void OnNewRule(object obj)
        {
            var newEntry = new DeviceExceptionItemViewModel(
                new DeviceExceptionItem
                {
                    Access = ClientDeviceWhitelistAccess.Blocked,
                    IsActive = true,
                    DeviceType = DeviceType.CDDVD,
                    ExceptionID = "*",
                });

            _uiVisualizer.ShowDialogModel<INewDeviceRuleDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Module.PolicyManager.Resources.Res>.Get("NewDeviceRuleDialog.TitleNew"),
                Init = (o) => (o as NewDeviceRuleDialogViewModel).Init(newEntry,
                    CurrentTreeItem.SelectedWindowsClients.Where(item => item.Type != NetgroupType.NetgroupIDWindowsStation),
                    CurrentTreeItem.ReadTenants()),
                Click = (o, b) =>
                {
                    if (!(b.IsCommit())) { return true; }
                    var viewModel = o as NewDeviceRuleDialogViewModel;
                    if (viewModel != null && viewModel.IsValid)
                    {
                        // The entry is added only on a valid commit, flagged Added so later
                        // deletion removes it outright.
                        newEntry.Added = true;
                        Settings.WhitelistItems.Add(newEntry);
                        return true;
                    }
                    return false;
                }
            });
        }

        private void OnDelete(object obj)
        {
            // Keyboard events go on only for the Delete key; a null argument or any other argument
            // type goes straight to the confirmation.
            MapKeyboardEventArgs args = obj as MapKeyboardEventArgs;
            if (args != null && args.Key != Key.Delete) { return; }

            _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question,
                r =>
                    {
                        if (r == CustomDialogResults.Yes)
                        {
                            // Every selected row is flagged Deleted; only rows both Added and
                            // Deleted are then removed. Loaded rules stay in the list with the
                            // Deleted flag, while rules added since the last load disappear.
                            foreach (var item in _selectedWhitelistItems)
                            {
                                item.Deleted = true;
                            }
                            Settings.WhitelistItems.RemoveRange(Settings.WhitelistItems
                                                                .Where(item => item.Added && item.Deleted)
                                                                .ToList());
                        }
                    });
        }
        

	    private void OnWhitelistSelectionChanged(object obj)
        {
            // Arguments that are not selector events leave the selection as it was, but the
            // command states are still re-evaluated.
            MapSelectorEventArgs e = obj as MapSelectorEventArgs;
            if (e != null)
            {
                // The selection is replaced as a whole, not merged, and every selected item must
                // be a DeviceExceptionItemViewModel for the cast.
                _selectedWhitelistItems.ReplaceRange(e.SelectedItems.Cast<DeviceExceptionItemViewModel>());
            }
            DeleteCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
            NotifyPropertyChanged(() => IsItemSelected);
        }

        /// <summary>
        /// Clears the time limit of a device access row; arguments of any other type are ignored.
        /// </summary>
        private void OnDeleteTimeConstraint(object obj)
        {
            ClientDeviceItemViewModel viewModel = obj as ClientDeviceItemViewModel;
            if (viewModel != null)
            {
                viewModel.ResetTemporalConstraint();
            }
        }
    }
}
