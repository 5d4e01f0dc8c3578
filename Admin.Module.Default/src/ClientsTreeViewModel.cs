/*
 * A shared, exported view model for the admin console's computer tree. It keeps two root
 * collections, one for clients and one for servers, and exposes whichever one the tree mode
 * selects through Items. The constructor subscribes to the messenger events that reload, extend
 * and select in the tree, builds the commands, and creates its own view bound to itself. Tree
 * mode, super-user mode and the selected path are written through to the injected settings object.
 * The File menu is rebuilt on every read, while the tree menu is built once and then reused.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    [Export(typeof(IClientsTreeViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IMessenger _messenger;
        private readonly IModuleContextService _moduleService;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IUISyncContext _uiSync;
        private readonly IUIVisualizerService _uiVisualizer;
        private MenuItemModel _defaultMenu;
        private Predicate<ClientTreeItem> _searchClientFilter;
        private ClientTreeItemViewModel _selectedItem;
        private bool _sendClientTreeSelectEvent = true;
        private bool _showSetupAgent = true;
        private bool _isShowUpdateDialog = true;

        /// <summary>
        /// Flat set of tree items kept alongside the view-model hierarchy. Every change to it
        /// re-evaluates super-user mode through the handler attached in the constructor.
        /// </summary>
        private readonly ObservableCollectionEx<ClientTreeItem> _cachedItems =
            new ObservableCollectionEx<ClientTreeItem>();

        private bool _exitApp;
        private bool _telemetrySent = false;
        private long? _IdForStandardTenant;

        [ImportingConstructor]
        public ClientsTreeViewModel(
            IMessenger messenger,
            IAdminServiceProvider adminService,
            IUIVisualizerService uiVisualizer,
            IModuleContextService moduleService,
            IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync,
            IAdminSettings settings)
        {
            _messenger = messenger;
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;
            _uiSync = uiSync;
            _settings = settings;
            _moduleService = moduleService;
            Clients = new ObservableCollection<ClientTreeItemViewModel>();
            Servers = new ObservableCollection<ClientTreeItemViewModel>();
            // Any add, remove or reset of the cached items recomputes IsSuperUserMode. The handler
            // is an anonymous delegate, so it cannot be detached later.
            _cachedItems.CollectionChanged += delegate { UpdateIsSuperUserMode(); };
            _messenger.Subscribe<ClientTreeReloadEvent>(OnClientTreeReload);
            _messenger.Subscribe<ClientTreeServerAddedEvent>(OnServerDataAdded);
            _messenger.Subscribe<InitViewEvent>(InitView);
            _messenger.Subscribe<RequestTreeSelectEvent>(OnNotificationBarRequestEvent);
            _messenger.Subscribe<SelectClientTreeItemEvent>(OnSelectClientTreeItemRequestEvent);
            // Commands are created before the view, so they are already set when the view's
            // DataContext is assigned and its bindings first read them.
            InitCommands();
            View = new ClientsTree { DataContext = this };
        }

        /// <summary>
        /// Falls back to an empty list when the settings object or its list is null, so callers can
        /// enumerate without checking.
        /// </summary>
        public IEnumerable<string> ConnectedServers => _serviceSettings?.ConnectedServers ??
                                                       new List<string>();

        public ICommand RefreshCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand ClientDetailsCommand { get; private set; }
        public ICommand NewGroupCommand { get; private set; }
        public ICommand ActivateCommand { get; private set; }
        public ICommand ClientInstallStatusCommand { get; private set; }
        public ICommand EditGroupCommand { get; private set; }
        public ICommand RenameGroupCommand { get; private set; }
        public ICommand AssignSubnetServerToGroupCommand { get; private set; }
        public ICommand SearchClientCommand { get; private set; }
        public ICommand AssignAdToGroupCommand { get; private set; }
        public ICommand UpdateADCommand { get; private set; }
        public ICommand UnbindADCommand { get; private set; }
        public ICommand ExpandCollapseCurrentCommand { get; private set; }
        public ICommand ShowLogCommand { get; private set; }
        public ICommand SyncServerCommand { get; private set; }
        public ICommand LoadCommand { get; private set; }
        public ICommand AddConnectionCommand { get; private set; }
        public ICommand EnableConnectionCommand { get; private set; }
        public ICommand EditConnectionCommand { get; private set; }
        public ICommand ExpandAllCommand { get; private set; }
        public ICommand ImportCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }
        public ICommand DistributeOnMobilesCommand { get; private set; }
        public ICommand UnauthorizeCommand { get; private set; }
        public ICommand ManageInstallationPackagesCommand { get; private set; }
        public ICommand VoyagerMigrationCommand { get; private set; }

        public ObservableCollection<ClientTreeItemViewModel> Clients { get; }

        public ObservableCollection<ClientTreeItemViewModel> Servers { get; }

        public ObservableCollection<ClientTreeItemViewModel> Items
        {
            // Any nonzero mode selects Servers, and only 0 selects Clients. For example, TreeMode
            // 1 or 2 shows Servers.
            get { return CurrentTree != 0 ? Servers : Clients; }
        }

        public bool IsBusy
        {
            get { return GetValue<bool>(nameof(IsBusy)); }
            set { SetValue(nameof(IsBusy), value); }
        }

        public string SearchText
        {
            get { return GetValue<string>(nameof(SearchText)); }
            set { SetValue(nameof(SearchText), value); }
        }

        public bool IsMasterAdmin
        {
            get { return GetValue<bool>(nameof(IsMasterAdmin)); }
            set { SetValue(nameof(IsMasterAdmin), value); }
        }

        public bool IsSuperUserMode
        {
            get { return GetValue<bool>(nameof(IsSuperUserMode)); }
            set
            {
                SetValue(nameof(IsSuperUserMode), value);
                // The value is mirrored into settings, but the getter reads the local property
                // bag. A change made directly to _settings.IsSuperUserMode is not seen here until
                // this setter runs again.
                _settings.IsSuperUserMode = value;
            }
        }

        public int CurrentTree
        {
            // No local field backs this property; the mode lives only in settings.
            get { return _settings.TreeMode; }
            set
            {
                _settings.TreeMode = value;
                // The view binds Items, which follows the mode.
                NotifyPropertyChanged(nameof(CurrentTree), nameof(Items));
                // Clearing the search and refreshing with null shows the newly chosen tree
                // unfiltered.
                SearchText = null;
                RefreshFilter(SearchText);
                // In client mode, the tree menu becomes the File menu only when connected servers
                // exist. In any other mode, the File menu is cleared with null only when Servers
                // has items. In every other case the File menu is left as it was. This branch
                // reads ConnectedServers directly, not through the null-safe property.
                if (value == 0)
                {
                    if (_serviceSettings.ConnectedServers.Count > 0)
                    {
                        _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.FileMenu, DefaultMenu));
                    }
                }
                else if (Servers.Any())
                {
                    _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.FileMenu, null));
                }
            }
        }

        public ClientTreeItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // The field is set and the change is announced before the null check. Clearing the
                // selection therefore still notifies the view, but it skips marking, publishing,
                // refreshing commands and saving the path, so the last saved path remains.
                _selectedItem = value;
                NotifyPropertyChanged(nameof(SelectedItem));
                if (_selectedItem == null) return;
                _selectedItem.IsSelected = true;
                // The context menu depends on the selected item, so its bindings are refreshed
                // together with the visibility flag.
                NotifyPropertyChanged(nameof(ContextMenu), nameof(IsContextMenuVisible));
                PublishSelectEvent();
                RefreshCommands();
                // Each tree mode saves its selection under its own settings key, so switching
                // modes does not overwrite the other tree's path.
                if (CurrentTree != 0)
                {
                    _settings.ServerTreeSelectedPath = GetSelectedPath(_selectedItem);
                }
                else
                {
                    _settings.ClientTreeSelectedPath = GetSelectedPath(_selectedItem);
                }
            }
        }

        public MenuItemModel AdminMenu
        {
            get
            {
                // The Exchange-only check is taken once per read and hides both setup wizard
                // entries.
                var isExchangeOnly = _serviceSettings.IsExchangeOnly();
                // The wizard is enabled only while at least one server is in write mode. With no
                // servers, Any is false and the command stays disabled.
                var runSetupWizard = new DelegateCommand(SetupWizard, _ => { return _serviceSettings.Server.Any(s => s.Value.IsWriteMode); });
                // Each conditional entry yields null where it does not apply. For example, a
                // master admin outside super-user mode gets no wizard entries and no separators.
                // That user gets Edit Master Account, Logout and Exit. Because the menu is rebuilt
                // on each read, it reflects the flags as they stand now.
                return new MenuItemModel(
                    "Id-MenuControl.File",
                    ResHelper<Res>.Get("MenuControl.File"),
                    new[]
                    {
                        isExchangeOnly || !IsSuperUserMode
                            ? null
                            : new MenuItemModel("Id-MenuControl.SetupWizard",
                                ResHelper<Res>.Get("MenuControl.SetupWizard"), runSetupWizard),
                        isExchangeOnly || !IsMasterAdmin || !IsSuperUserMode
                            ? null
                            : new MenuItemModel("Id-MenuControl.SetupWizardMMS",
                                ResHelper<Res>.Get("MenuControl.SetupWizardMMS"), SetupWizardMms),
                        !IsMasterAdmin || !IsSuperUserMode ? null : new MenuItemModel(), // Separator
                        !IsMasterAdmin
                            ? null
                            : new MenuItemModel("Id-MenuControl.EditMasterAccount",
                                ResHelper<Res>.Get("MenuControl.EditMasterAccount"), EditMasterAccount),
                        IsSuperUserMode ? new MenuItemModel() : null, // Separator
                        new MenuItemModel("Id-MenuControl.Logout", ResHelper<Res>.Get("MenuControl.Logout"),
                            Logout),
                        new MenuItemModel("Id-MenuControl.Exit", ResHelper<Res>.Get("MenuControl.Exit"), Exit)
                    });
            }
        }

        public MenuItemModel DefaultMenu
        {
            get
            {
                // After the first successful build the same menu is returned. The super-user and
                // home-server conditions below are evaluated only once.
                if (_defaultMenu != null) return _defaultMenu;
                // With no servers this returns null without caching, so a later read tries the
                // build again.
                if (_serviceSettings.Server.Count == 0) return _defaultMenu;
                _defaultMenu = new MenuItemModel("Id-ClientsTree.MenuTitle",
                    ResHelper<Res>.Get("ClientsTree.MenuTitle"),
                    new MenuItemModel("Id-Common.Refresh", ResHelper<ControlsRes>.Get("Common.Refresh"),
                        RefreshCommand));
                // Empty MenuItemModel instances act as separators, as marked in AdminMenu.
                _defaultMenu.Children.Add(new MenuItemModel());
                _defaultMenu.Children.Add(new MenuItemModel("Id-ClientsTree.mnuNewGroup", ResHelper<Res>.Get("ClientsTree.mnuNewGroup"),
                    NewGroupCommand));
                _defaultMenu.Children.Add(new MenuItemModel("Id-ClientsTree.mnuGroupEdit", ResHelper<Res>.Get("ClientsTree.mnuGroupEdit"),
                    EditGroupCommand));
                _defaultMenu.Children.Add(new MenuItemModel("Id-Common.Delete", ResHelper<ControlsRes>.Get("Common.Delete"),
                    DeleteCommand));
                // Searching for computers and client activation settings are added only in
                // super-user mode at build time.
                if (IsSuperUserMode)
                {
                    _defaultMenu.Children.Add(new MenuItemModel());
                    _defaultMenu.Children.Add(new MenuItemModel("Id-ClientsTree.SearchComputers",
                        ResHelper<Res>.Get("ClientsTree.SearchComputers"), OnSearchComputers));
                    _defaultMenu.Children.Add(new MenuItemModel("Id-ClientActivationSettingsDialog.mnuItem",
                        ResHelper<Res>.Get("ClientActivationSettingsDialog.mnuItem"), OnClientActivationSettings));
                }

                // Any server present here is guaranteed, since an empty Server set returned
                // earlier. The packages entry is omitted when every server is a home server. For
                // example, one home server and one other server still get the entry.
                if (_serviceSettings.Server.All(s => s.Value.IsHomeServer)) return _defaultMenu;
                _defaultMenu.Children.Add(new MenuItemModel()); // Separator
                _defaultMenu.Children.Add(new MenuItemModel("Id-ClientsTree.ManageInstallationPackages",
                    ResHelper<Res>.Get("ClientsTree.ManageInstallationPackages"), ManageInstallationPackagesCommand)); 
                return _defaultMenu;
            }
        }

        /// <summary>
        /// The client tree always allows its context menu, while the server tree allows it only in
        /// super-user mode. For example, CurrentTree 1 outside super-user mode hides it.
        /// </summary>
        public bool IsContextMenuVisible => (CurrentTree == 0) || IsSuperUserMode;
    }
}
