/*
 * Base view model for admin panels that show netgroup settings for the node picked in a client
 * tree, and that save or reload them through an admin service. A tree selection event arrives
 * through the messenger and may first prompt the user to save pending changes, which the module
 * service's change message describes. The view model then stores the new selection, rebuilds a
 * tenant id-to-name map and starts the subclass's refresh tasks. Saves and reloads first cancel
 * the run that _activeGuid names. Attach must run before selections and saves reach the view
 * model, and Dettach removes those subscriptions and the save registration.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    using Infrastructure.Services;
    using Infrastructure.Services.UIVisualizerService;
    using Infrastructure.UiComposition;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Database.Infrastructure;
    using Infrastructure.Events;
    using Helpers;
    using Infrastructure.Extensions;
    using Infrastructure.ViewModels;
    using TriggerActions;
    using Database.Infrastructure.Netgroups;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

    /// <summary>
    /// Subclasses supply the refresh and apply task sequences, the change message handler and the
    /// selection validity rule. They also assign ApplyCommand, RejectCommand and
    /// ApplyClientForGroupCommand, which ApplyClientTreeSelection calls RaiseCanExecuteChanged on,
    /// so those must be set before any tree selection is applied.
    /// </summary>
    public abstract class ViewManageable : ViewModel, IViewManageable, IViewSave
    {
        #region Fields

        protected readonly IMessenger _messenger;
        protected readonly IViewSaveProxy _saveProxy;
        protected readonly IAdminServiceSettings _serviceSettings;
        protected readonly IUIVisualizerService _uiVisualizer;
        protected readonly IAdminServiceProvider _adminService;
        protected readonly IModuleContextService _moduleService;
        protected readonly IAdminSettings _adminSettings;
        protected readonly IUISyncContext _uiSync;

        /// <summary>
        /// Id of the refresh run to cancel, where Guid.Empty means none is tracked; refresh
        /// completions and several cancel paths reset it to Guid.Empty.
        /// </summary>
        protected Guid _activeGuid;

        private readonly ObservableCollectionEx<DiffNetgroupItem> _selectedDiffItems = new ObservableCollectionEx<DiffNetgroupItem>();
        private readonly ObservableCollectionEx<DiffNetgroupItem> _conflictingClients = new ObservableCollectionEx<DiffNetgroupItem>();
        /// <summary>
        /// Maps tenant id to display name for the forest roots of the current selection, with key 0
        /// standing for a root that has no tenant id. It is rebuilt on each applied selection and
        /// read whenever conflicting items change.
        /// </summary>
        private Dictionary<long, string> _tenantIdNameDict = new Dictionary<long, string>();

        #endregion

        #region Constructors

        public ViewManageable(IMessenger messenger, IViewSaveProxy saveProxy,
           IUIVisualizerService uiVisualizer,
           IAdminServiceSettings serviceSettings,
           IAdminServiceProvider adminService,
           IModuleContextService moduleService,
           IAdminSettings settings,
           IUISyncContext uiSync,
           Control view)
        {
            _messenger = messenger;
            _saveProxy = saveProxy;
            _serviceSettings = serviceSettings;
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _moduleService = moduleService;
            _adminSettings = settings;
            _uiSync = uiSync;

            DiffItemSelectionChangedCommand = new DelegateCommand(OnDiffItemSelectionChanged);
            // Group apply needs write access and at least one picked diff item; SelectClient needs
            // exactly one picked item and a current node that is not a Squid or Postfix node.
            ApplyGroupSettingsCommand = new DelegateCommand(OnApplyGroupSettings, o => IsWriteMode && SelectedDiffItems.Any());
            SelectClientCommand = new DelegateCommand(OnSelectClient, o => SelectedDiffItems.Count == 1 && !CurrentTreeItem.Current.Type.IsSquidOrPostfixNode());
            View = view;
            // This handler is attached in the constructor, so tenant names are filled even before
            // Attach; the visibility handler for the same collection is attached only in Attach.
            ConflictingItems.CollectionChanged += ConflictingItems_CollectionChanged;
        }
        #endregion

        #region MVVM Properties

        public ClientTreeSelectEventParam CurrentTreeItem
        {
            get
            {
                return GetValue<ClientTreeSelectEventParam>();
            }
            protected set { SetValue(value); }
        }

        public List<string> SelectedAndConnectedServers
        {
            get
            {
                // Server names of the selection that are also in the connected list; for example,
                // a selection on servers A and B with only B connected gives [B].
                return this.CurrentTreeItem.ServerNames.Intersect(_serviceSettings.ConnectedServers).ToList();
            }
        }

        public ObservableCollectionEx<DiffNetgroupItem> SelectedDiffItems
        {
            get
            {
                return _selectedDiffItems;
            }
        }

        public ObservableCollectionEx<DiffNetgroupItem> ConflictingItems
        {
            get
            {
                return _conflictingClients;
            }
        }

        public bool HasConflictingItems
        {
            get
            {
                return GetValue<bool>();
            }
            set { SetValue(value); }
        }

        public bool IsConflictingItemsVisible
        {
            get
            {
                return GetValue<bool>();
            }
            set { SetValue(value); }
        }

        private ObservableCollectionEx<MenuItemModel> _diffItemsContextMenu;
        public ObservableCollectionEx<MenuItemModel> DiffItemsContextMenu
        {
            get
            {
                if (_diffItemsContextMenu == null)
                {
                    // Built once on first read. The two entries reuse the group-apply and
                    // select-client commands, so their enabled state follows those commands'
                    // CanExecute rules.
                    _diffItemsContextMenu = new ObservableCollectionEx<MenuItemModel>(new List<MenuItemModel> {
                        new MenuItemModel("Id-Common.btnApplyGroupSettings", ResHelper<Resources.Res>.Get("Common.btnApplyGroupSettings"), ApplyGroupSettingsCommand),
                        new MenuItemModel("Id-Common.btnShowSettings", ResHelper<Resources.Res>.Get("Common.btnShowSettings"), SelectClientCommand)
                    });
                }
                return _diffItemsContextMenu;
            }
        }

        public bool IsSuperUserMode { get { return _adminSettings.IsSuperUserMode; } }

        public Control View { get; protected set; }

        #endregion

        #region MVVM Commands

        public ICommand ApplyCommand { get; protected set; }
        public ICommand ApplyClientForGroupCommand { get; protected set; }
        public ICommand ApplyGroupSettingsCommand { get; protected set; }
        public ICommand ApplyAllCommand { get; protected set; }
        public ICommand RejectCommand { get; protected set; }
        public ICommand DiffItemSelectionChangedCommand { get; }

        public ICommand SelectClientCommand { get; }

        #endregion //MVVM Commands

        #region Abstract methods

        /// <summary>
        /// task which initializes the viewmodel
        /// </summary>
        /// <returns></returns>
        protected abstract System.Collections.Generic.IEnumerable<Task> RefreshTask();

        public abstract void SetChangeModuleMessage(RequestModuleChangeEvent e);

        /// <summary>
        /// task which saves viewmodel changes
        /// </summary>
        /// <param name="applyType"></param>
        /// <param name="netgroupIDs"></param>
        /// <returns></returns>
        protected abstract IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null);

        #endregion Abstract methods

        #region Event handlers
        private void ConflictingItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add
                || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace
                || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // Every item in the collection is revisited, not only the added ones, so earlier
                // items get their tenant name set again too.
                if (sender is IEnumerable<DiffNetgroupItem> items)
                {
                    foreach (var item in items)
                    {
                        // Looks for a node with the item's NetgroupID among the selected nodes and
                        // their parents, and a missing node or a null TenantId both fall back to
                        // key 0. Example: an item with NetgroupID 7 whose node has no tenant gets
                        // the default tenant text, if ExtractTenantRootNodes stored one under 0.
                        // When the key is absent, TenantName is left unchanged.
                        var tenantId = CurrentTreeItem.SelectedClientTreeItems.Union(CurrentTreeItem.Parents).FirstOrDefault(n => n.ID == item.NetgroupID)?.TenantId;
                        if (_tenantIdNameDict.ContainsKey(tenantId ?? 0L))
                            item.TenantName = _tenantIdNameDict[tenantId ?? 0L];
                    }
                }
            }
        }

        private void ConflictingClients_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            HasConflictingItems = ConflictingItems.Any() && CurrentTreeItem.Current.Type.CanHaveChildren();
            // && binds tighter than ||, so the list shows when a group node has conflicts and the
            // selection holds some node other than the current one, or when a non-group node has
            // any conflicts at all.
            IsConflictingItemsVisible = HasConflictingItems && CurrentTreeItem.SelectedClientTreeItems.Where(item => item.ID != CurrentTreeItem.Current.ID).Count() > 0 || ConflictingItems.Any() && !CurrentTreeItem.Current.Type.CanHaveChildren();
        }

        private void OnSelectClient(object obj)
        {
            if (_selectedDiffItems.Count == 1)
            {
                // Asks the client tree to select the node of the single picked diff item; the
                // count check repeats the command's CanExecute rule.
                _messenger.Publish(new SelectClientTreeItemEvent(_selectedDiffItems.First().IDParam));
            }
        }

        private void OnApplyGroupSettings(object obj)
        {
            _messenger.Publish(new GlobalBusyEvent(true));
            if (_activeGuid != Guid.Empty)
            {
                _adminService.Cancel(_activeGuid);
                _activeGuid = Guid.Empty;
            }

            // Applies all settings, limited to the ids of the picked diff items. On completion it
            // clears the pending change message, so the next tree selection proceeds without the
            // save prompt, and it drops the global busy flag.
            _adminService.InvokeAsync(ApplyTask(ApplyType.ApplyAll, new IDsParam(SelectedDiffItems.Select(item => item.IDParam))), () =>
            {
                _moduleService.ChangeModuleMessage = string.Empty;
                _messenger.Publish(new GlobalBusyEvent(false));
            });
        }
        private void OnDiffItemSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs arg)
            {
                // Replaces the whole picked list with the selector's current selection, then
                // re-queries the two commands whose CanExecute reads that list.
                _selectedDiffItems.ReplaceRange(arg.SelectedItems.Cast<DiffNetgroupItem>());
                ApplyGroupSettingsCommand.RaiseCanExecuteChanged();
                SelectClientCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion //Event handlers

        #region Overrides

        public virtual void Attach()
        {
            _messenger.Subscribe<RequestModuleChangeEvent>(SetChangeModuleMessage);
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _saveProxy.Register(this);
            // From here on every change to the conflict list recomputes HasConflictingItems and
            // IsConflictingItemsVisible.
            _conflictingClients.CollectionChanged += ConflictingClients_CollectionChanged;
        }

        public virtual void Dettach()
        {
            // Undoes the messenger subscriptions and the save registration made in Attach.
            _messenger.Unsubscribe<RequestModuleChangeEvent>(SetChangeModuleMessage);
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            // making sure that scheduled or running task gets cancelled
            _adminService.Cancel(_activeGuid);
            _saveProxy.Unregister(this);
        }

        public System.Threading.Tasks.Task Save(object param)
        {
            // Any param that is not an ApplyType, null included, falls back to ApplyDiff. The
            // InvokeAsync task is returned so that a caller can await the save, while the callback
            // clears the change message and the busy flag.
            ApplyType applyType = ApplyType.ApplyDiff;
            if (param is ApplyType)
                applyType = (ApplyType)param;
            _messenger.Publish(new GlobalBusyEvent(true));
            if (_activeGuid != Guid.Empty)
            {
                _adminService.Cancel(_activeGuid);
                _activeGuid = Guid.Empty;
            }

            return _adminService.InvokeAsync(ApplyTask(applyType), () =>
            {
                _moduleService.ChangeModuleMessage = string.Empty;
                _messenger.Publish(new GlobalBusyEvent(false));
            });
        }

        /// <summary>
        /// Commits a new selection. OnClientTreeSelected runs it either directly or after the user
        /// answers the save prompt.
        /// </summary>
        protected virtual void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            CurrentTreeItem = e.Param;
            // Rebuilding the map right after CurrentTreeItem is set ties the conflict handler's
            // tenant lookups to the new selection.
            ExtractTenantRootNodes();

            // making sure that scheduled or running task gets cancelled
            if (_activeGuid != Guid.Empty)
            {
                _adminService.Cancel(_activeGuid);
            }

            IsBusy = true;

            // _activeGuid is passed by reference so that the call can store the id of this run in
            // it for later Cancel calls; the completion callback clears the id and the busy flag.
            _adminService.InvokeAsync(RefreshTask(), ref _activeGuid, () =>
            {
                IsBusy = false;
                _activeGuid = Guid.Empty;
            });

            // Write mode and group selection both depend on CurrentTreeItem, so the commands and
            // the bound properties are re-queried after it changes.
            ApplyCommand.RaiseCanExecuteChanged();
            RejectCommand.RaiseCanExecuteChanged();
            ApplyClientForGroupCommand.RaiseCanExecuteChanged();
            NotifyPropertyChanged(nameof(IsWriteMode), nameof(IsGroupSelected));
        }

        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // Lets the subclass update ChangeModuleMessage, passing a null event, before the
            // message is checked below.
            SetChangeModuleMessage(null);

            // making sure that scheduled or running task gets cancelled
            if (_activeGuid != Guid.Empty)
            {
                _adminService.Cancel(_activeGuid);
                _activeGuid = Guid.Empty;
            }

            string invalid = ResHelper<Resources.Res>.Get("Common.MsgTextInvalid");
            // An empty message, or one equal to the localized invalid text, means nothing to save
            // is pending, so the selection is applied without a prompt.
            if (string.IsNullOrEmpty(_moduleService.ChangeModuleMessage) || _moduleService.ChangeModuleMessage == invalid)
            {
                ApplyClientTreeSelection(e);
                return;
            }

            // Moving between a server node and the agent tree path drops the pending message
            // without asking and loads the new selection.
            if (CurrentTreeItem.Current.Type.IsServerTreeNode() && e.Param.Current.Type.IsOnAgentTreePath()
                || CurrentTreeItem.Current.Type.IsOnAgentTreePath() && e.Param.Current.Type.IsServerTreeNode())
            {
                _moduleService.ChangeModuleMessage = string.Empty;
                ApplyClientTreeSelection(e);
            }
            else
            {
                // Otherwise the user is asked whether to save. Yes runs an ApplyDiff and applies
                // the new selection only when that run completes; No applies it at once without
                // saving.
                _uiVisualizer.ShowYesNo(_moduleService.ChangeModuleMessage,
                    CustomDialogIcons.Exclamation,
                    (r) =>
                    {
                        if (r == CustomDialogResults.Yes)
                        {
                            if (_activeGuid != Guid.Empty)
                            {
                                _adminService.Cancel(_activeGuid);
                                _activeGuid = Guid.Empty;
                            }

                            _messenger.Publish(new GlobalBusyEvent(true));
                            _adminService.InvokeAsync(ApplyTask(ApplyType.ApplyDiff), () =>
                            {
                                _messenger.Publish(new GlobalBusyEvent(false));
                                ApplyClientTreeSelection(e);
                            });
                        }
                        else
                        {
                            ApplyClientTreeSelection(e);
                        }
                    }, null
                );
            }
        }

        private void ExtractTenantRootNodes()
        {
            // Forest-type nodes among the parents and the selected nodes are the tenant roots.
            // Example: a root with TenantId null and a root with TenantId 5 named X give {0:
            // default tenant text, 5: X}. Several roots without a tenant share key 0, but a
            // repeated non-null id makes Add throw.
            var roots = CurrentTreeItem.Parents.Union(CurrentTreeItem.SelectedClientTreeItems).Where(item => item.Type == NetgroupType.ForestType);
            _tenantIdNameDict.Clear();
            foreach (var r in roots)
            {
                if (r.TenantId == null)
                {
                    if (!_tenantIdNameDict.ContainsKey(0L))
                        _tenantIdNameDict.Add(0L, ResHelper<Resources.Res>.Get("Common.DefaultTenant"));
                }
                else
                {
                    _tenantIdNameDict.Add(r.TenantId ?? 0L, r.Name);
                }
            }
        }

        public virtual bool IsWriteMode
        {
            get
            {
                // True only if something is selected, at least one of its servers is connected,
                // every server of the selection is known and in write mode, each home server among
                // them has a valid license, and the subclass accepts the selection. Example:
                // server A connected and writable plus server B absent from Server gives false.
                return CurrentTreeItem != null && SelectedAndConnectedServers.Any() && CurrentTreeItem.ServerNames.All(item => _serviceSettings.Server.ContainsKey(item) && _serviceSettings.HasWriteMode(item) && (!_serviceSettings.Server[item].IsHomeServer || _serviceSettings.Server[item].IsValidLicense)) && IsSelectionValid;
            }
        }
        protected abstract bool IsSelectionValid { get; }

        #endregion

        #region Commands

        /// <summary>
        /// Discards edits by reloading through the refresh tasks. When the reload finishes it
        /// clears the change message, so the next tree selection is not prompted.
        /// </summary>
        protected void OnReject(object obj)
        {
            IsBusy = true;

            if (_activeGuid != Guid.Empty)
            {
                _adminService.Cancel(_activeGuid);
            }

            _adminService.InvokeAsync(RefreshTask(), ref _activeGuid, () =>
            {
                IsBusy = false;
                _activeGuid = Guid.Empty;
                _moduleService.ChangeModuleMessage = string.Empty;
            });
        }

        /// <summary>
        /// The returned task is discarded; completion is handled by the InvokeAsync callback inside
        /// Save.
        /// </summary>
        protected void OnApply(object obj)
        {
            _ = Save(ApplyType.ApplyDiff);
        }
        protected void OnApplyGroup(object obj)
        {
            _ = Save(ApplyType.ApplyClientForGroup);
        }
        protected void OnApplyAll(object obj)
        {
            _ = Save(ApplyType.ApplyAll);
        }

        #endregion Commands
        public bool IsBusy
        {
            get
            {
                return GetValue<bool>();
            }
            set { SetValue(value); }
        }

        /// <summary>
        /// A group here is a current node whose type can have children.
        /// </summary>
        public bool IsGroupSelected
        { get { return CurrentTreeItem != null && CurrentTreeItem.Current.Type.CanHaveChildren(); } }

        public bool IsTreeFilteredBySelectedGroup { get { return IsGroupSelected && CurrentTreeItem.TreeFiltered; } }

        /// <summary>
        /// Settings are editable for any selection except a group by which the tree is filtered.
        /// </summary>
        public bool IsSettingsEnabled
        {
            get
            {
                return CurrentTreeItem != null && !IsTreeFilteredBySelectedGroup;
            }
        }
    }
}
