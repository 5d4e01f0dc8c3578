/*
 * A view model for a content-control policy page: it loads web content settings for the nodes
 * selected in the client tree, lets the user edit the state, the categories and the URL list, and
 * sends the changes back to the admin service. RefreshTask reads the tenants, fetches the settings
 * and keeps an untouched copy in OldSettings while the editable Settings model works on a deep
 * clone. ApplyTask diffs that copy against the edited model, sends the diff and then runs a
 * refresh. List edits go through a dialog and are recorded with the entries' Added and Deleted
 * flags rather than by editing entries in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Resource = Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    [Export(typeof(IContentControlViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class ContentControlViewModel: ViewManageable, IContentControlViewModel
    {
        #region Fields

        /// <summary>
        /// Filled by OnCategorySelectionChanged from the selector's event args and read by
        /// OnChecked, which sets IsEnabled on every category held here.
        /// </summary>
        private readonly ObservableCollectionEx<WebContentCategoryItemViewModel> _selectedCategoryItems = new ObservableCollectionEx<WebContentCategoryItemViewModel>();
        /// <summary>
        /// The edit and delete commands check the count of this collection, so Attach hooks its
        /// changes to re-query their CanExecute.
        /// </summary>
        private readonly ObservableCollectionEx<ContentControlListEntryViewModel> _selectedListItems = new ObservableCollectionEx<ContentControlListEntryViewModel>();
        /// <summary>
        /// Offers three states, Off, Client and User; the element type is nullable to match the
        /// choices the view binds to.
        /// </summary>
        private readonly ObservableCollection<UserType?> _stateCollection = new ObservableCollection<UserType?> { UserType.Off, UserType.Client, UserType.User };

        #endregion

        #region Ctors

        /// <summary>
        /// The shared services go to the base class together with a new ContentControlView, whose
        /// DataContext is set to this instance at the end.
        /// </summary>
        [ImportingConstructor]
        public ContentControlViewModel(IMessenger messenger, IViewSaveProxy saveProxy, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new ContentControlView())
        {
            // Apply and reject depend only on write mode; the group command also needs exactly one
            // selected client and that client must be an agent, while apply-all is refused when
            // the current tree node is itself an agent.
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => IsWriteMode && CurrentTreeItem.SelectedClientTreeItems.Count == 1 && CurrentTreeItem.SelectedClientTreeItems.First().Type.IsAgent());
            ApplyAllCommand = new DelegateCommand(OnApplyAll, o => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);

            // Category selection and checking have no CanExecute predicate, so they stay available
            // when write mode is off.
            SelectionChangedCommand = new DelegateCommand(OnCategorySelectionChanged);
            CheckedCommand = new DelegateCommand(OnChecked);
            AddListItemCommand = new DelegateCommand(OnAddListItem, o => IsWriteMode);
            // Edit needs exactly one selected list entry, while delete accepts one or more.
            EditListItemCommand = new DelegateCommand(OnEditListItem, o => IsWriteMode && _selectedListItems.Count == 1);
            DeleteListItemCommand = new DelegateCommand(OnDeleteListItem, o => IsWriteMode && _selectedListItems.Any());

            View.DataContext = this;
        }

        #endregion

        #region Props

        /// <summary>
        /// Valid when at least one selected Windows node is not a group; RefreshTask uses this to
        /// choose between loading from the service and resetting to defaults.
        /// </summary>
        protected override bool IsSelectionValid
        {
            get { return CurrentTreeItem.SelectedWindowsNodes.Any(item => item.Type != TabNetgroup.NetgroupType.Group); }
        }

        public bool IsLinuxClientSelected
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        public bool IsUnsupportedClientSelected
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        public string StatusText
        {
            get { return GetValue(string.Empty); }
            private set { SetValue(value); }
        }

        public bool IsGridEnabled
        {
            // True only when settings are enabled and the converter maps the current state to
            // enabled, so the grid depends on both rules.
            get { return IsSettingsEnabled && (StateToEnabledConverter.ConvertStateToEnabled(UserType)); }
        }

        public UserType UserType
        {
            // Reads the state held in the settings model and falls back to the type's default when
            // no value is stored.
            get { return Settings.Settings.GetValueOrDefault(); }
            set
            {
                // The setter writes into the settings model and then raises change notifications
                // for the values that depend on it, since the grid's enabled state follows the
                // state.
                Settings.Settings = value;
                NotifyPropertyChanged(() => IsGridEnabled);
                NotifyPropertyChanged(() => Settings);
            }
        }

        public bool IsDefaultMode
        {
            get
            {
                // Requires a current node that can have children and exactly one selected Windows,
                // Linux or Mac node; for example, selecting two nodes turns it off.
                return CurrentTreeItem != null
                       && CurrentTreeItem.Current.Type.CanHaveChildren()
                       && CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1;
            }
        }

        public bool IsAskNotifyConflictVisible
        {
            // Shown only after a load has produced OldSettings, when the service flagged an
            // ask-notify conflict and the conflicting-items area is visible.
            get { return OldSettings != null && OldSettings.AskNotifyConflict && IsConflictingItemsVisible; }
        }

        public bool IsStateConflictVisible
        {
            get { return OldSettings != null && OldSettings.StateConflict && IsConflictingItemsVisible; }
        }

        public GetContentControlSettingsResult OldSettings
        {
            get { return GetValue<GetContentControlSettingsResult>(); }
            private set { SetValue(value); }
        }

        public WebContentSettingsViewModel Settings
        {
            // Before any value is stored, the getter returns a model built from default settings
            // with an empty category list and the current tenants.
            get { return GetValue(new WebContentSettingsViewModel(WebContentSettings.GetDefaults(new List<WebContentCategoryItem>()), TenantItems)); }
            set
            {
                // Replacing the whole model changes the state and the grid's enabled flag, so both
                // are announced after storing it.
                SetValue(value);
                NotifyPropertyChanged(() => UserType);
                NotifyPropertyChanged(() => IsGridEnabled);
            }
        }

        public bool IsTenantColumnVisible
        {
            // The tenant column is shown only in super-user mode.
            get { return _adminSettings.IsSuperUserMode; }
        }

        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand CheckedCommand { get; private set; }
        public ICommand AddListItemCommand { get; private set; }
        public ICommand EditListItemCommand { get; private set; }
        public ICommand DeleteListItemCommand { get; private set; }
        public ObservableCollectionEx<ContentControlListEntryViewModel> SelectedListItems { get { return _selectedListItems; } } 
        public ObservableCollection<UserType?> StateCollection { get { return _stateCollection; } }

        public ObservableCollection<TenantItem> TenantItems
        {
            get; 
        } = new ObservableCollection<TenantItem>();

        #endregion

        #region Methods

        /// <summary>
        /// Attach and Dettach subscribe and unsubscribe the same handler, so each call to one must
        /// be paired with the other.
        /// </summary>
        public override void Attach()
        {
            SelectedListItems.CollectionChanged += UpdateListCommands;
            base.Attach();
        }

        public override void Dettach()
        {
            SelectedListItems.CollectionChanged -= UpdateListCommands;
            base.Dettach();
        }

        /// <summary>
        /// Recomputes whether delete and edit may run whenever the selected list entries change.
        /// </summary>
        private void UpdateListCommands(object sender, NotifyCollectionChangedEventArgs e)
        {
            DeleteListItemCommand.RaiseCanExecuteChanged();
            EditListItemCommand.RaiseCanExecuteChanged();
        }

        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            // A save prompt is set only when settings were loaded, the user may write and the diff
            // between the loaded and edited settings is non-null; otherwise the message is
            // cleared.
            if (OldSettings != null && IsWriteMode && ObjectComparer.CreateDiff(OldSettings.Settings, Settings.WebContentSettingsItem) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
            }
            else
            {
                _moduleService.ChangeModuleMessage = string.Empty;
            }

        }

        /// <summary>
        /// The Linux and unsupported flags come from the event before the base handling runs;
        /// IsDefaultMode is raised afterwards because it depends on the new tree selection.
        /// </summary>
        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            // Set when any selected client is of the Lima agent type.
            IsLinuxClientSelected = e.Param.SelectedClientTreeItems.Any(client => client.Type.IsLimaAgent());
            // Set when any server in the selection lacks the extra-OS-support capability.
            IsUnsupportedClientSelected = e.Param.ServerNames.Any(s => !_serviceSettings.HasCapabilities(s, Capabilities.ExtraOsSupport));
            base.ApplyClientTreeSelection(e);
            NotifyPropertyChanged(() => IsDefaultMode);
        }

        /// <summary>
        /// This is an iterator, so the tenant reload runs only once the caller starts enumerating,
        /// before the first task is yielded.
        /// </summary>
        protected override IEnumerable<Task> RefreshTask()
        {
            var tenantItems = CurrentTreeItem.ReadTenants();
            TenantItems.ReplaceRange(tenantItems);

            if (IsSelectionValid)
            {
                // Settings are fetched for all selected Windows nodes, with the current node
                // passed as the selected item.
                yield return _adminService.InvokeAsync<GetSettingsParam, GetContentControlSettingsResult>(
                    b => b.BeginGetContentControlSettings,
                    b => b.EndGetContentControlSettings,
                    new GetSettingsParam
                    {
                        AllItems = CurrentTreeItem.SelectedWindowsNodes.ToIDsParam(),
                        SelectedItem = CurrentTreeItem.GetCurrent(TabNetgroup.NetgroupType.Node).IDParam
                    },
                    r =>
                    {
                        // A null result leaves the current OldSettings, Settings and conflicting
                        // items as they were.
                        if (r != null)
                        {
                            var tenantNameConverter = new TenantNameConverter();
                            OldSettings = r;
                            // The editable model wraps a deep clone, so edits never touch
                            // OldSettings.Settings and the diff made in ApplyTask and
                            // SetChangeModuleMessage reflects only user changes.
                            Settings = new WebContentSettingsViewModel(r.Settings.DeepClone(), TenantItems);
                            foreach (var itm in Settings.ListItems)
                            {
                                // Tenant names for list rows are resolved against the tenant list
                                // loaded at the start of this refresh.
                                itm.TenantName = tenantNameConverter.GetNameFromTenants(itm.TenantId, TenantItems);
                            }

                            StatusText = r.SettingsApplied
                                ? ResHelper<Res>.Get("Common.MsgSettingsAllApply")
                                : ResHelper<Res>.Get("Common.MsgSettingsNotAllApply");

                            // Each conflicting client gets the alias of its server before it
                            // replaces the previous conflict list.
                            ConflictingItems.ReplaceRange(r.ConflictingClients.Select(diff =>
                            {
                                diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                return diff;
                            }));

                            // These values are computed from OldSettings, Settings and the
                            // conflict list, so they are raised once after all three are updated.
                            NotifyPropertyChanged(() => IsGridEnabled, () => IsSettingsEnabled, () => IsAskNotifyConflictVisible, () => IsStateConflictVisible);
                        }
                    });
            }
            else
            {
                // With no valid selection, the page goes back to default settings with no loaded
                // baseline and no conflicts; this runs through the UI sync context.
                yield return _uiSync.Execute(() =>
                {
                    OldSettings = null;
                    Settings = new WebContentSettingsViewModel(WebContentSettings.GetDefaults(new List<WebContentCategoryItem>()), TenantItems);
                    ConflictingItems.Clear();
                    NotifyPropertyChanged(() => IsGridEnabled, () => IsSettingsEnabled, () => IsAskNotifyConflictVisible, () => IsStateConflictVisible);
                });
            }
        }

        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            // Default apply sends only the differences from the loaded settings and so needs
            // OldSettings from an earlier refresh; every other apply type sends the complete
            // edited settings.
            var diff = applyType == ApplyType.Default ? ObjectComparer.CreateDiff(OldSettings.Settings, Settings.WebContentSettingsItem) : Settings.WebContentSettingsItem;

            // A null diff means nothing changed, so no request is sent and no refresh follows.
            if (diff == null) { yield break; }

            // The target IDs are chosen in this order: explicit netgroupIDs, then the client's
            // siblings for a group apply, then the selected Windows, Linux and Mac nodes.
            yield return _adminService.InvokeAsync<ApplySettingsByIDParam<WebContentSettings>>(
                b => b.BeginApplyContentControlSettings,
                b => b.EndApplyContentControlSettings,
                new ApplySettingsByIDParam<WebContentSettings>
                {
                    NetgroupIDs = netgroupIDs ?? (applyType == ApplyType.Group ? CurrentTreeItem.ClientSiblings.ToIDsParam() : (CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam())),
                    PayLoad = diff
                });

            // The settings are reloaded after the apply, so OldSettings becomes the new baseline.
            yield return _adminService.InvokeAsync(RefreshTask(), () => { });
        }

        private void OnCategorySelectionChanged(object obj)
        {
            // Arguments of any other type are ignored and the previous category selection is kept.
            var args = obj as MapSelectorEventArgs;
            if (args != null)
            {
                _selectedCategoryItems.ReplaceRange(args.SelectedItems.Cast<WebContentCategoryItemViewModel>());
            }
        }

        private void OnChecked(object obj)
        {
            // A value that is null or not a bool counts as unchecked, so the selected categories
            // are then disabled.
            bool isChecked = (obj as bool?) ?? false;

            if (_selectedCategoryItems != null)
            {
                foreach (var item in _selectedCategoryItems)
                {
                    item.IsEnabled = isChecked;
                }
            }
        }


        private void OnAddListItem(object obj)
        {
            // The dialog starts empty with the web-control list type and receives the tenants and
            // the existing entries.
            _uiVisualizer.ShowDialogModel<IWhiteBlacklistItemDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Resource>.Get("ListBoxEdit.btnInsert"),
                Init = o => (o as IWhiteBlacklistItemDialogViewModel).Init(null, null, default(DateTime?), TabProfile.Type.WebControlList, CurrentTreeItem.ReadTenants(), Settings.ListItems.Select(item => item.ContentControlListEntry)),
                Click = (o, b) =>
                {
                    // An invalid commit makes the callback return false; cancelling, or a valid
                    // commit, returns true.
                    if (b.IsCommit())
                    {
                        var model = o as WhiteBlacklistItemDialogViewModel;
                        if (!model.IsValid())
                        {
                            return false;
                        }

                        var viewModel = o as IWhiteBlacklistItemDialogViewModel;
                        // A tenant ID of zero is stored as null, meaning the entry belongs to no
                        // tenant; the new entry is flagged Added and dated now.
                        var listEntry = new ContentControlListEntry { Url = model.Address, Comment = model.Comment, ListType = model.ListType, Added = true, DateAdded = DateTime.Now, TenantId = viewModel.SelectedTenantId==0 ? (long?)null : viewModel.SelectedTenantId };
                        var listEntryViewModel = new ContentControlListEntryViewModel(listEntry);
                        listEntryViewModel.TenantName = new TenantNameConverter().GetNameFromTenants(listEntryViewModel.TenantId, TenantItems);
                        Settings.ListItems.Add(listEntryViewModel);
                    }
                    return true;
                }
            });
        }

        private void OnEditListItem(object obj)
        {
            // Runs only with exactly one selected entry, matching the command's CanExecute.
            if (_selectedListItems != null && _selectedListItems.Count() == 1)
            {
                // The dialog is filled from the selected entry, offered only that entry's tenant,
                // and given all other entries, with the selected one left out.
                _uiVisualizer.ShowDialogModel<IWhiteBlacklistItemDialogViewModel>(this, new DialogOptions
                {
                    Title = ResHelper<Resource>.Get("ListBoxEdit.ChangeEntry"),
                    Init = o => (o as WhiteBlacklistItemDialogViewModel)?.Init(
                        _selectedListItems.First().Url, 
                        _selectedListItems.First().Comment, 
                        _selectedListItems.First().DateAdded, 
                        _selectedListItems.First().ListType, 
                        TenantItems.Where(item => item.Id == _selectedListItems.First().TenantId),
                        Settings.ListItems
                            .Except(_selectedListItems)
                            .Select(item => item.ContentControlListEntry)),
                    Click = (o, b) =>
                    {
                        if (b.IsCommit())
                        {
                            var model = o as WhiteBlacklistItemDialogViewModel;
                            if (!model.IsValid())
                            {
                                return false;
                            }
                            // The rebuilt entry is dated now and maps tenant ID zero to null, as
                            // in OnAddListItem.
                            var updatedListEntry = new ContentControlListEntry { Url = model.Address, Comment = model.Comment, DateAdded = DateTime.Now, ListType = model.ListType, TenantId = model.SelectedTenantId==0?(long?)null:model.SelectedTenantId };
                            // An unchanged entry leaves the list as it is; a changed one is
                            // recorded as the old entry flagged Deleted plus a new entry flagged
                            // Added, not as an edit in place.
                            if (!Equals(updatedListEntry, _selectedListItems.First().ContentControlListEntry))
                            {
                                updatedListEntry.Added = true;
                                _selectedListItems.First().Deleted = true;
                                var viewModel = new ContentControlListEntryViewModel(updatedListEntry);
                                viewModel.TenantName = new TenantNameConverter().GetNameFromTenants(viewModel.TenantId, TenantItems);
                                Settings.ListItems.Add(viewModel);
                            }
                        }

                        return true;
                    }
                });
            }
        }

        private void OnDeleteListItem(object args)
        {
            //bei einer Keyevent-Übergabe, Pattern auf gedrückte Entfernen-Taste prüfen
            if (args is MapKeyboardEventArgs)
            {
                // Keyboard events go on only for the Delete key; any other kind of argument, such
                // as a button click, goes straight to the confirmation.
                if ((args as MapKeyboardEventArgs)?.Key != Key.Delete)
                    return;
            }

            if (_selectedListItems != null)
            {
                _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question,
                    a =>
                    {
                        // Nothing changes unless the user answers Yes.
                        if (a == CustomDialogResults.Yes)
                        {
                            foreach (var item in _selectedListItems)
                            {
                                item.Deleted = true;
                            }
                            // Entries added in this session are removed outright, while entries
                            // from the loaded settings stay in the list flagged Deleted; for
                            // example, deleting one loaded and one newly added entry leaves one
                            // flagged row.
                            Settings.ListItems.RemoveRange(Settings.ListItems.Where(item => item.Added && item.Deleted).ToList());
                        }
                    }, ResHelper<Resource>.Get("ListBoxEdit.ConfirmDeleteTitle"));
            }
        }

        #endregion
    }
}
