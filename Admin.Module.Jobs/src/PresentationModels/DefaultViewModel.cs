/*
 * A jobs list view model, exported through MEF with a new instance per import. The constructor
 * stores the injected services, wraps the job list in a queryable view, builds the commands and
 * the view menu, and creates the view bound to itself. Which menu entries appear depends on the
 * selected tree item, the server capability flags and super-user mode. Attach publishes the menu
 * and starts listening for tree selections, and Dettach stops listening and cancels the
 * admin-service task held in _taskId.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
    [Export(typeof(IDefaultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable, IDisposable
    {
        #region fields
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceProvider _adminService;
        private readonly IMessenger _messenger;
        private readonly IAdminSettings _settings;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IUISyncContext _uiSync;
        /// <summary>
        /// Starts as Guid.Empty, and Dettach passes whatever value it holds to the admin service's
        /// Cancel.
        /// </summary>
        private Guid _taskId = Guid.Empty;

        private ClientTreeSelectEventParam _currentTreeSelectEventParam = null;

        /// <summary>
        /// Selection and job collections are created once and never replaced, so views bound
        /// through the properties below keep the same instances.
        /// </summary>
        private readonly ObservableCollectionEx<IJobItemViewModel> _selectedJobItems = new ObservableCollectionEx<IJobItemViewModel>();
        private readonly ObservableCollectionEx<object> _selectedPatchItems = new ObservableCollectionEx<object>();
        private readonly ObservableCollectionEx<IJobItemViewModel> _allJobs = new ObservableCollectionEx<IJobItemViewModel>();
        /// <summary>
        /// Built in the constructor over _allJobs, so changes to JobItems show up in ItemsSource
        /// without rebinding.
        /// </summary>
        private QueryableCollectionView _itemsSource;

        /// <summary>
        /// The setter raises a change notification, so the grid-settings name and the Enable* flags
        /// that read this item can be re-queried by bindings.
        /// </summary>
        public ClientTreeSelectEventParam CurrentTreeItem { get => _currentTreeSelectEventParam; private set { _currentTreeSelectEventParam = value; NotifyPropertyChanged(nameof(CurrentTreeItem)); } }

        #endregion

        #region properties

        public bool IsAddJobAllowed
        {
            get { return GetValue(() => IsAddJobAllowed, true); }
            set { SetValue(() => IsAddJobAllowed, value); }
        }

        public Capabilities CurrentCapabilities
        {
            get { return GetValue(() => CurrentCapabilities, Capabilities.None); }
            set { SetValue(() => CurrentCapabilities, value); }
        }

        public Control View { get; private set; }

        public bool IsBusy
        {
            get { return GetValue(() => IsBusy, false); }
            set { SetValue(() => IsBusy, value); }
        }

        /// <summary>
        /// Reads CurrentTreeItem.Current with no null check, so this is only valid after a tree
        /// item has been set.
        /// </summary>
        public bool IsExchangeMode => CurrentTreeItem.Current.Type.IsExchangeNode();
        public bool IsNotExchangeMode
        {
            get { return GetValue(() => IsNotExchangeMode, true); }
            set { SetValue(() => IsNotExchangeMode, value); }
        }

        public string GridSettingsName
        {
            get
            {
                // The Exchange test comes first, so an Exchange node gets the Exchange layout. A
                // null tree item falls through to the AV layout.
                if (CurrentTreeItem!=null && CurrentTreeItem.Current.Type.IsExchangeNode())
                {
                    return "Jobs.DefaultViewExchange";
                }
                else if (CurrentTreeItem != null && CurrentTreeItem.Current.Type.IsVirtualRoot())
                {
                    return "Jobs.DefaultViewMixed";
                }
                else
                {
                    return "Jobs.DefaultViewAV";
                }
            }
        }

        public bool ShowGroupJobsVerbose
        {
            get => _settings.JobsShowVerbose;
            set
            {
                // Only a real change is written and announced, and the checkable menu item tagged
                // "ShowGroupJobsVerbose" is kept in step with the stored setting.
                if (_settings.JobsShowVerbose != value)
                {
                    _settings.JobsShowVerbose = value;
                    NotifyPropertyChanged(nameof(ShowGroupJobsVerbose));
                    DefaultMenu.SetCheckedTag("ShowGroupJobsVerbose", value);
                }
            }
        }

        public bool EnableScanJobs => CurrentTreeItem != null && CurrentCapabilities.HasFlag(Capabilities.Scanner);

        /// <summary>
        /// All() returns true for an empty list, so an Exchange-path node with no server names
        /// still enables Exchange scans.
        /// </summary>
        public bool EnableExchangeScanJobs => (CurrentTreeItem != null) && CurrentTreeItem.Current.Type.IsOnExchangePath() && CurrentTreeItem.ServerNames.All(s=>_serviceSettings.HasCapabilities(s,Capabilities.ExchangeScan));

        /// <summary>
        /// Backup and patch management additionally require super-user mode, while plain scan jobs
        /// need only the Scanner capability.
        /// </summary>
        public bool EnableBackup => CurrentTreeItem != null && CurrentCapabilities.HasFlag(Capabilities.Backup)&&_settings.IsSuperUserMode;

        public bool EnablePatchManagement => CurrentTreeItem != null && CurrentCapabilities.HasFlag(Capabilities.PatchManagement)&&_settings.IsSuperUserMode;

        public ObservableCollectionEx<IJobItemViewModel> SelectedJobItems => _selectedJobItems;
        public ObservableCollectionEx<object> SelectedPatchItems => _selectedPatchItems;
        public ObservableCollectionEx<IJobItemViewModel> JobItems => _allJobs;
        public QueryableCollectionView ItemsSource => _itemsSource;
        #endregion

        #region commands

        public ICommand OpenProtocolCommand { get; private set; }
        public ICommand NewScanJobCommand { get; private set; }
        public ICommand NewPeriodicScanJobCommand { get; private set; }
        public ICommand NewExchangeScanJobCommand { get; private set; }
        public ICommand NewPeriodicExchangeScanJobCommand { get; private set; }
        public ICommand NewBackupJobCommand { get; private set; }
        public ICommand NewRestoreJobCommand { get; private set; }
        public ICommand DeleteJobCommand { get; private set; }
        public ICommand AbortJobCommand { get; private set; }
        public ICommand ReStartJobCommand { get; private set; }
        public ICommand ProtocolsCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }
        public ICommand ShowDetailsCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand EnableJobCommand { get; private set; }
        public ICommand RestoreBackupCommand { get; private set; }
        public ICommand ShowProtocolsCommand { get; private set; }



        #endregion
        #region menu
        /// <summary>
        /// Builds the view menu from the current state. A null entry stands for a feature that is
        /// switched off: the verbose toggle appears only for Windows/Linux/Mac/Android nodes, the
        /// restore and new-backup items only when EnableBackup is true. In the constructor
        /// CurrentTreeItem is still null, so EnableScanJobs, EnableExchangeScanJobs and
        /// EnableBackup are all false and the "New" submenu gets only null children. The command
        /// properties are read here, so they must already be set.
        /// </summary>
        private void CreateDefaultMenu()
        {
            var menuItemName = "Id-DefaultView.Title";
            var menuTitle = ResHelper<Res>.Get("DefaultView.Title");
            this.DefaultMenu = new MenuItemModel(menuItemName, menuTitle, new[]
            {
                ((CurrentTreeItem!=null) && CurrentTreeItem.Current.Type.IsWindowsLinuxMacAndroidNode())?new MenuItemModel("Id-DefaultView.MenuVerbose",  ResHelper<Res>.Get("DefaultView.MenuVerbose"),RefreshCommand){IsCheckable = true,Tag = "ShowGroupJobsVerbose",CommandParameterIsInstance = true}:null,
                new MenuItemModel(), //Spacer
                new MenuItemModel("Id-DefaultView.MenuStart",  ResHelper<Res>.Get("DefaultView.MenuStart"),ReStartJobCommand),
                new MenuItemModel("Id-Common.Cancel",  ResHelper<Admin.Controls.Resources.Res>.Get("Common.Cancel"),AbortJobCommand),
                new MenuItemModel("Id-Common.Delete",  ResHelper<Admin.Controls.Resources.Res>.Get("Common.Delete"),DeleteJobCommand),
                EnableBackup?new MenuItemModel():null, //Spacer
                EnableBackup?new MenuItemModel("Id-DefaultView.RestoreBackup",  ResHelper<Res>.Get("DefaultView.RestoreBackup"),RestoreBackupCommand):null,
                new MenuItemModel(), //Spacer
                new MenuItemModel("Id-DefaultView.MenuNew",  ResHelper<Res>.Get("DefaultView.MenuNew"),new[]
                {
                    EnableScanJobs?new MenuItemModel("Id-DefaultView.MenuNewOnce",
                        ResHelper<Res>.Get("DefaultView.MenuNewOnce"),NewScanJobCommand):null,
                    EnableScanJobs?new MenuItemModel("Id-DefaultView.MenuNewPeriodic",
                        ResHelper<Res>.Get("DefaultView.MenuNewPeriodic"),
                        NewPeriodicScanJobCommand):null,
                    EnableExchangeScanJobs ? new MenuItemModel("Id-DefaultView.MenuNewOnceExchange",
                        ResHelper<Res>.Get("DefaultView.MenuNewOnceExchange")
                        ,NewExchangeScanJobCommand):null,
                    EnableExchangeScanJobs ? new MenuItemModel("Id-DefaultView.MenuNewPeriodicExchange",
                        ResHelper<Res>.Get("DefaultView.MenuNewPeriodicExchange"),
                        NewPeriodicExchangeScanJobCommand):null,
                    EnableBackup?new MenuItemModel():null,//Spacer
                    EnableBackup?new MenuItemModel("Id-DefaultView.MenuNewBackup",
                        ResHelper<Res>.Get("DefaultView.MenuNewBackup"),NewBackupJobCommand):null,
                    EnableBackup?new MenuItemModel("Id-DefaultView.MenuNewRestore",
                        ResHelper<Res>.Get("DefaultView.MenuNewRestore"),NewRestoreJobCommand):null,
                })
            });
            // Publishes the rebuilt menu to the host, then announces ContextMenu so bindings
            // rebuild it from the new DefaultMenu.
            _messenger.Publish(
               new CustomMenuChangeEvent(CustomMenuType.View, DefaultMenu), false);
            NotifyPropertyChanged(nameof(ContextMenu));
        }

        public MenuItemModel DefaultMenu { get; private set; }
        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                // The same collection instance is cleared and refilled on every read, so each read
                // reflects the DefaultMenu as it is at that moment.
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.Refresh",
                    ResHelper<Admin.Controls.Resources.Res>.Get("Common.Refresh"), RefreshCommand));
                foreach (var menuitem in DefaultMenu.Children)
                {
                    // Skips any top-level item whose text equals the localized
                    // "DefaultView.MenuView" string, using an ordinal comparison, and copies every
                    // other item.
                    if (string.Compare(menuitem.Text, ResHelper<Res>.Get("DefaultView.MenuView"), StringComparison.Ordinal) != 0)
                        _contextMenu.Add(menuitem);
                }
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-DefaultView.toolTipProtocols", ResHelper<Res>.Get("DefaultView.toolTipProtocols"), ProtocolsCommand));
                _contextMenu.Add(new MenuItemModel("Id-DefaultView.MenuProperties", ResHelper<Res>.Get("DefaultView.MenuProperties"), ShowDetailsCommand));
                return _contextMenu;
            }
        }

        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();

        #endregion

        #region ctor

        /// <summary>
        /// Fields are assigned before anything uses them, because CreateDefaultMenu publishes
        /// through _messenger. InitCommands must run before CreateDefaultMenu, since each menu item
        /// captures the command property value at creation. The view is created last, with this
        /// instance as its DataContext.
        /// </summary>
        [ImportingConstructor]
        public DefaultViewModel(IUIVisualizerService uiVisualizer, IMessenger messenger, IAdminServiceProvider adminService,IAdminSettings settings, IAdminServiceSettings serviceSettings, IUISyncContext uiSync)
        {
            _messenger = messenger;
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _settings = settings;
            _serviceSettings = serviceSettings;
            _uiSync = uiSync;
            // Wraps _allJobs, so ItemsSource presents the same items as JobItems.
            this._itemsSource = new QueryableCollectionView(_allJobs);
            InitCommands();
            CreateDefaultMenu();
            View = new DefaultView() { DataContext = this };
        }

        #endregion
        #region IItemControl Members

        /// <summary>
        /// Publishes the current DefaultMenu again on every attach, not only at construction, then
        /// subscribes to tree-selection events.
        /// </summary>
        public void Attach()
        {
            _messenger.Publish(
               new CustomMenuChangeEvent(CustomMenuType.View, DefaultMenu), false);
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        /// <summary>
        /// Unsubscribes the same OnClientTreeSelected handler that Attach subscribed, then cancels
        /// the task identified by _taskId.
        /// </summary>
        public void Dettach()
        {
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _adminService.Cancel(_taskId);
        }

        /// <summary>
        /// Write mode is decided per server name by the service settings.
        /// </summary>
        private bool IsWriteMode(string serverName)
        {
            return _serviceSettings.HasWriteMode(serverName);
        }

        #endregion
    }
}
