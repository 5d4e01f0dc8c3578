/*
 * Backs a paged grid of client items that can be exported and is created fresh on each request.
 * Column-visibility flags come from IsColumnVisible, and node-type flags are computed over the
 * current selection (_selectedItems). Those flags pick the saved grid layout and gate the
 * commands. The constructor wires every command to a can-execute predicate that, for most
 * commands, needs a non-empty selection whose servers are all in write mode, plus per-command
 * type, version or tenant checks. Only after every command exists does it build the context menu
 * and create the view bound to this instance.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using Telerik.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
	[Export(typeof (IOverviewViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public sealed partial class OverviewViewModel : PagingGridViewModel<ClientItemViewModel>, IOverviewViewModel, IAttachable
	{


		#region Properties

		private readonly ObservableCollectionEx<MenuItemModel> _contextMenu;
		private HashSet<string> _clientsInAdGroup;
		private ClientTreeSelectEventParam _currentTreeSelectEventParam;
		private RadGridView _gridView;

		/// <summary>
		/// Each visibility flag delegates to IsColumnVisible with a lambda that names the column's
		/// property, so the property expression identifies the column.
		/// </summary>
		public bool SubnetMmsVisible
		{
			get { return this.IsColumnVisible((ClientItemViewModel u) => u.SubnetMms); }
		}

		public bool ScanServerVisible
		{
			get { return this.IsColumnVisible((ClientItemViewModel u) => u.ScanServer); }
		}

		/// <summary>
		/// All() is true on an empty sequence, so with nothing selected IsWinLinuxMacAndroid is
		/// true and the key is "Clients.OverviewViewAVK". Any selected item of another node type
		/// yields "Clients.OverviewViewExchange" instead.
		/// </summary>
		public string GridSettingsName
		{
			get { return "Clients.OverviewView" + (IsWinLinuxMacAndroid ? "AVK" : "Exchange"); }
		}

		public bool IsWinLinuxMacAndroid
		{
			get { return _selectedItems.All(item => item.Type.IsWindowsLinuxMacAndroidNode()); }
		}

		public bool IsSquidPostfix
		{
			get { return _selectedItems.All(item => item.Type.IsSquidNode() || item.Type.IsPostfixNode()); }
		}

		/// <summary>
		/// Reads the type of the tree node rather than the selected grid rows, so CurrentTreeItem
		/// and its Current must be set before this is read.
		/// </summary>
		public bool IsInSquidOrPostix
		{
			get { return CurrentTreeItem.Current.Type.IsSquidNode() || CurrentTreeItem.Current.Type.IsPostfixNode(); }
		}

		public bool IsWinLinuxMac
		{
			get { return _selectedItems.All(item => item.Type.IsWindowsLinuxMacNode()); }
		}

		public bool IsAndroid
		{
			get { return _selectedItems.All(item => item.Type.IsAndroidNode()); }
		}

		public bool IsLightAgent
		{
			get { return _selectedItems.All(item => item.Type.IsLightAgent()); }
		}

		/// <summary>
		/// The width is kept in the base class's value store under the key "SubnetWidth" and falls
		/// back to an Auto width until a value has been set.
		/// </summary>
		public GridViewLength SubnetWidth
		{
			get { return GetValue("SubnetWidth", new GridViewLength(0, GridViewLengthUnitType.Auto)); }
			set { SetValue("SubnetWidth", value); }
		}

		public GridViewLength ScanServerWidth
		{
			get { return GetValue("ScanServerWidth", new GridViewLength(0, GridViewLengthUnitType.Auto)); }
			set { SetValue("ScanServerWidth", value); }
		}

		public bool OsVisible
		{
			get { return this.IsColumnVisible((ClientItemViewModel x) => x.OSString); }
		}

		public bool Engine1VersionVisible
		{
			get { return this.IsColumnVisible((ClientItemViewModel x) => x.Engine1Version, true); }
		}

		public bool Engine2VersionVisible
		{
			get { return this.IsColumnVisible((ClientItemViewModel x) => x.Engine2Version, true); }
		}

		/// <summary>
		/// Needs two things: at least one connected server whose settings enable
		/// ShowLastActiveUser, and the column itself reported visible. The server check
		/// short-circuits the column lookup.
		/// </summary>
		public bool LastActiveUserVisible
		{
			get
			{
				return _serviceSettings.ConnectedServers.Any(s => _serviceSettings.Server[s].ShowLastActiveUser) &&
				       this.IsColumnVisible((ClientItemViewModel x) => x.LastActiveUser);
			}
		}

        public bool IPv4Visible
        {
            get { return this.IsColumnVisible((ClientItemViewModel x) => x.IPv4); }
        }

        public bool SubnetMaskVisible
        {
            get { return this.IsColumnVisible((ClientItemViewModel x) => x.SubnetMask); }
        }

        public bool DnsVisible
        {
            get { return this.IsColumnVisible((ClientItemViewModel x) => x.Dns); }
        }

        public bool NetworkInterfaceNameVisible
        {
            get { return this.IsColumnVisible((ClientItemViewModel x) => x.NetworkInterfaceName); }
        }

        public bool MacAddressVisible
        {
            get { return this.IsColumnVisible((ClientItemViewModel x) => x.MacAddress); }
        }

        public bool GatewayVisible
        {
            get { return this.IsColumnVisible((ClientItemViewModel x) => x.Gateway); }
        }

        public bool DhcpServerVisible
        {
            get { return this.IsColumnVisible((ClientItemViewModel x) => x.DhcpServer); }
        }

        public bool PrimaryWinsVisible
        {
            get { return this.IsColumnVisible((ClientItemViewModel x) => x.PrimaryWins); }
        }

        /// <summary>
        /// The setter is private and raises a change notification, so bindings, including
        /// ActivateCommand's predicate inputs, follow tree selections made inside this class.
        /// </summary>
        public ClientTreeSelectEventParam CurrentTreeItem
		{
			get { return _currentTreeSelectEventParam; }
			private set
			{
				_currentTreeSelectEventParam = value;
				NotifyPropertyChanged("CurrentTreeItem");
			}
		}

		/// <summary>
		/// Every selected item must be on a write-mode server, belong to the default tenant, not
		/// sit on a secondary server, and not be a Mandant or AvSchutzServer node. The selection
		/// must also hold a single node type: two items of different types give a distinct count of
		/// 2 and disable installing.
		/// </summary>
		private bool IsInstallComandEnabled
		{
			get
			{
				return _selectedItems.Any() &&
				       _selectedItems.All(i => IsWriteMode(i.ServerName) && i.Tenant.IsDefaultTenant &&
				                                !_serviceSettings.Server[i.ServerName].IsSecondaryMms &&
				                                i.Type != NetgroupType.Mandant && i.Type != NetgroupType.AvSchutzServer) &&
				       _selectedItems.Select(item => item.Type).Distinct().Count() == 1;
			}
		}

		#endregion

		#region CTOR

		[ImportingConstructorAttribute]
		public OverviewViewModel(IMessenger messenger,
			IUIVisualizerService uiVisualizer,
			IAdminServiceProvider adminService,
			IAdminSettings settings,
            IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync)
            : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings, false)
        {
            _contextMenu = new ObservableCollectionEx<MenuItemModel>();
			UsedColumns = new ObservableCollectionEx<string>();

			// The page size is overridden only when a saved value exists; otherwise the base
			// class's value stays.
			if (_settings.ClientsOverviewPageSize.HasValue)
				PageSize = _settings.ClientsOverviewPageSize.Value;

			InstallClientCommand = new DelegateCommand(OnInstallClient, o => IsInstallComandEnabled);
			// OnInstallClient also installs Linux (Lima) agents.
			InstallLinuxClientCommand = new DelegateCommand(OnInstallClient, o => IsInstallComandEnabled);
			// Uninstall and the update commands below also require a non-empty ProgramVersion on
			// every selected item, so rows without a reported program version block them.
			UninstallClientCommand = new DelegateCommand(OnUninstallClient,
				_ =>
					_selectedItems.Any() &&
					_selectedItems.All(
						s => IsWriteMode(s.ServerName) && s.Type != NetgroupType.AvSchutzServer && !string.IsNullOrEmpty(s.ProgramVersion)));
			UpdateSignaturesNowCommand = new DelegateCommand(OnUpdateSignaturesNowCommand,
				_ => _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName) && !string.IsNullOrEmpty(s.ProgramVersion)));
			UpdateSignaturesAutoCommand = new DelegateCommand(OnUpdateSignaturesAutoCommand,
				_ => _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName) && !string.IsNullOrEmpty(s.ProgramVersion)));
			UpdateProgramDataNowCommand = new DelegateCommand(OnUpdateProgramDataNowCommand,
				_ => _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName) && !string.IsNullOrEmpty(s.ProgramVersion)));
			UpdateProgramDataAutoCommand = new DelegateCommand(OnUpdateProgramDataAutoCommand,
				_ => _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName) && !string.IsNullOrEmpty(s.ProgramVersion)));
			MoveClientCommand = new DelegateCommand(OnMoveClient, CanExecuteMoveClients);
			// Every selected item must be a Windows agent, and all of them must share one server
			// name. Selecting clients from two servers gives a distinct count of 2 and disables
			// the command.
			AssignSubnetServerCommand = new DelegateCommand(OnAssignSubnetServer,
				_ =>
					_selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName) && s.Type.IsWindowsAgent()) &&
					_selectedItems.Select(item => item.ServerName).Distinct().Count() == 1);
			ChangeRebootModeCommand = new DelegateCommand(OnChangeRebootMode,
				_ => _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName)));
			ResetToGroupDefaultsCommand = new DelegateCommand(OnResetToGroupDefaults,
				_ => _selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName)));
			RefreshCommand = new DelegateCommand(OnRefresh);
			// SelectedIsInAdGroup() takes no item argument, so the same check is evaluated for
			// each selected row, and a true result disables deleting the whole selection.
			DeleteCommand = new DelegateCommand(OnDelete,
				_ =>
					_selectedItems.Any() && _selectedItems.All(s => IsWriteMode(s.ServerName) && !SelectedIsInAdGroup()));
			// Enabled for exactly one selected row; the null check comes first so Count is never
			// read on a null collection.
			PropertiesCommand = new DelegateCommand(OnPropertiesCommand,
				_ => _selectedItems != null && _selectedItems.Count == 1);

			SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
			// Applies to the tree node, not the grid selection. It is enabled only for a
			// CompanySite or RootSite node that has no TenantId.
			ActivateCommand = new DelegateCommand(OnActivate,
				_ => CurrentTreeItem != null &&
				     (CurrentTreeItem.Current.Type == NetgroupType.CompanySite ||
				      CurrentTreeItem.Current.Type == NetgroupType.RootSite) && !CurrentTreeItem.Current.TenantId.HasValue);
			ShowClientInstallStatusCommand = new DelegateCommand(OnShowClientInstallStatus);
			// Authorize needs every item to carry a SecurityState that is not yet authorized.
			// Unauthorize below additionally requires each item to be an agent that is already
			// authorized.
			AuthorizeCommand = new DelegateCommand(OnAuthorize,
				_ => _selectedItems.Any() && _selectedItems.All(
					item => item.SecurityState != null && IsWriteMode(item.ServerName) && !item.SecurityState.Authorized));
			UnauthorizeCommand = new DelegateCommand(OnUnauthorize,
				_ =>
					_selectedItems.Any() && _selectedItems.All(
						item =>
							item.SecurityState != null && IsWriteMode(item.ServerName) && item.Type.IsAgent() &&
							item.SecurityState.Authorized));
			SelectAllCommand = new DelegateCommand(OnSelectAll);
			PrintCommand = new DelegateCommand(OnPrint);

			// Called only after every command property is assigned, so the menu is built from a
			// fully constructed set of commands.
			CreateCurrentMenu();

			// The view is created last with this instance as DataContext, so its bindings find all
			// commands and collections already in place.
			View = new OverviewView { DataContext = this };
		}

		#endregion
	}
}
