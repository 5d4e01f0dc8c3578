/*
 * Shows per-client protection statistics for whatever is selected in the client tree, as a grid or
 * as pie-chart tiles. Attach subscribes to tree-selection messages. Each selection clones the
 * selection, rebuilds the grid columns and starts an asynchronous statistics request through the
 * admin service. The callback fills _tableItems, and the chart tiles are then recomputed from it,
 * so the table is the single source for both views. Stored display options in _settings decide
 * which feature columns and tiles appear, and null options show them all. Dettach unsubscribes and
 * cancels the request named by _taskId.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
	using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Helper;
	using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Resources;
	using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.ViewModels;
	using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Views;

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	using System.ComponentModel.Composition;
	using System.Windows.Controls;

	using Infrastructure;
	using Infrastructure.Events;
	using Infrastructure.ViewModels;
	using Infrastructure.Services;
	using Infrastructure.UiComposition;
	using Infrastructure.Services.UIVisualizerService;
	using Database.Infrastructure.Statistic;
	using System.Windows;
	using Telerik.Windows.Controls;
	using System.Windows.Markup;
	using Converters;
	using Database.Infrastructure;
	using Controls;
	using Database.Infrastructure.Client;
	using Controls.Helpers;
	using Database.Infrastructure.Netgroups;
	using Database.Infrastructure.Tenant;
	using Telerik.Windows.Data;
	using Server.Infrastructure.Models;

	using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;
	using DelegateCommand = Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition.DelegateCommand;

	/// <summary>
	/// MEF exports the class under IClientsViewModel, and NonShared makes the container build a new
	/// instance, with its own view, for each import.
	/// </summary>
	[Export(typeof(IClientsViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class ClientsViewModel : ViewModel, IClientsViewModel, IAttachable
	{
		#region Fields
		private readonly IUIVisualizerService _uiVisualizer;
		private readonly IAdminServiceProvider _adminService;
		private readonly IMessenger _messenger;
		private readonly IAdminSettings _settings;
		private readonly IAdminServiceSettings _serviceSettings;
		/// <summary>
		/// Backing field for CurrentTreeItem; it always holds a deep clone taken in
		/// OnClientTreeSelected, never the event's own parameter object.
		/// </summary>
		private ClientTreeSelectEventParam _currentTreeSelectEventParam;
		/// <summary>
		/// Points at the tenant column built by the latest InitGridViewColumns call, so a new tree
		/// selection can hand its tree item to the column actually shown.
		/// </summary>
		private TenantGridViewDataColumn _tenantGridViewDataColumn;
		/// <summary>
		/// Identifies the pending statistics request; it starts empty and is passed by ref to
		/// InvokeAsync, which can write a new id back for Dettach to cancel.
		/// </summary>
		private Guid _taskId = Guid.Empty;

		/// <summary>
		/// Chart tiles; replaced as a whole after each fetch and after the options change, never
		/// edited item by item.
		/// </summary>
		private readonly ObservableCollectionEx<TileViewItem> _tileViewItems = new ObservableCollectionEx<TileViewItem>();
		/// <summary>
		/// Grid columns bound by the view; replaced as a whole from InitGridViewColumns whenever
		/// the selection or options change.
		/// </summary>
		private readonly ObservableCollectionEx<GridViewColumn> _gridViewColumns = new ObservableCollectionEx<GridViewColumn>();
		/// <summary>
		/// Rows returned by the last fetch; both the grid and every pie-chart count read from this
		/// one collection.
		/// </summary>
		private readonly ObservableCollectionEx<ClientStatisticsItem> _tableItems = new ObservableCollectionEx<ClientStatisticsItem>();

		#endregion Fields

		#region Properties
		/// <summary>
		/// The setter is private and raises change notification, so the view sees each new
		/// selection while only this class can assign it.
		/// </summary>
		public ClientTreeSelectEventParam CurrentTreeItem
		{
			get => _currentTreeSelectEventParam;
			private set { _currentTreeSelectEventParam = value; NotifyPropertyChanged(nameof(CurrentTreeItem)); }
		}

		/// <summary>
		/// Created in the constructor with this instance as its DataContext; the setter is public,
		/// so a caller can swap it.
		/// </summary>
		public Control View { get; set; }

		public DelegateCommand RefreshCommand { get; set; }
		public DelegateCommand ConfigViewCommand { get; set; }

		/// <summary>
		/// Reads false until first set; OnRefresh sets it true before the request and the callback
		/// sets it false, but an early return for a null tree item never touches it.
		/// </summary>
		public bool IsBusy
		{
			get => GetValue<bool>(false);
			set { SetValue(value); }
		}

		public DisplayMode ChartVisibility
		{
			// A missing stored mode is read as Table.
			get => (DisplayMode)(_settings.StatisticsClientsViewMode ?? (int)DisplayMode.Table);
			set
			{
				// The mode is persisted as its integer value at once, so the choice survives in
				// the admin settings without a separate save step.
				_settings.StatisticsClientsViewMode = (int)value;
				NotifyPropertyChanged(nameof(ChartVisibility));
			}
		}

		/// <summary>
		/// Only Table and PieChart are offered, and a new list is built on every read.
		/// </summary>
		public IEnumerable<DisplayMode> VisCmbxItems => new List<DisplayMode>()
		{
			DisplayMode.Table,
			DisplayMode.PieChart,
		};

		public ObservableCollectionEx<TileViewItem> TileViewItems => _tileViewItems;
		public ObservableCollectionEx<GridViewColumn> GridViewColumns => _gridViewColumns;
		/// <summary>
		/// Exposed under the base ObservableCollection type, while the class keeps the Ex type for
		/// ReplaceRange.
		/// </summary>
		public ObservableCollection<ClientStatisticsItem> TableItems => _tableItems;
		#endregion Properties

		/// <summary>
		/// MEF supplies all five services here; the commands and the view are made in the
		/// constructor, so both exist before Attach is called.
		/// </summary>
		[ImportingConstructor]
		public ClientsViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IMessenger messenger, IAdminSettings settings
			, IAdminServiceSettings serviceSettings)
		{
			_uiVisualizer = uiVisualizer;
			_adminService = adminService;
			_messenger = messenger;
			_settings = settings;
			_serviceSettings = serviceSettings;

			RefreshCommand = new DelegateCommand(OnRefresh);
			ConfigViewCommand = new DelegateCommand(OnConfigView);

			// Setting DataContext to this makes the view's bindings reach the collections and
			// commands of this same instance.
			View = new ClientsView()
			{
				DataContext = this,
			};
		}

		/// <summary>
		/// Must be called before any selection can reach this view model; until then
		/// OnClientTreeSelected is only called directly.
		/// </summary>
		public void Attach()
		{
			_messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
		}

		/// <summary>
		/// Unsubscribes first, so no new selection can start a request after the current one is
		/// cancelled through the last stored _taskId.
		/// </summary>
		public void Dettach()
		{
			_messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
			_adminService.Cancel(_taskId);
		}

		/// <summary>
		/// A null event is ignored. Otherwise the selection is stored, the columns are rebuilt and
		/// a fetch is started. The order matters: InitGridViewColumns reads CurrentTreeItem for the
		/// patch-management capability check, and it replaces _tenantGridViewDataColumn, so the
		/// assignment after it reaches the new column rather than the one just removed.
		/// </summary>
		public void OnClientTreeSelected(ClientTreeSelectedEvent e)
		{
			if (e == null)
				return;

			CurrentTreeItem = e.Param.DeepClone();
			_gridViewColumns.ReplaceRange(InitGridViewColumns());
			_tenantGridViewDataColumn.CurrentTreeItem = CurrentTreeItem;
			OnRefresh(null);
		}

		/// <summary>
		/// Builds three slices from the current table: rows where the selector gives true, false
		/// and null, each against the full row count. With rows true, true, false and null the
		/// slices are 2, 1 and 1 of 4. An empty table gives three slices of 0 of 0. The selector
		/// runs three times per row.
		/// </summary>
		public IEnumerable<PieChartItemViewModel> GetEnabledPieChartItems(Func<ClientStatisticsItem, bool ? > selector) => new PieChartItemViewModel[]
		{
			new PieChartItemViewModel(ResHelper<Res>.Get("ClientsView.Enabled"), _tableItems.Count(item => selector(item) ?? false), _tableItems.Count),
			new PieChartItemViewModel(ResHelper<Res>.Get("ClientsView.Disabled"), _tableItems.Count(item => selector(item) == false), _tableItems.Count),
			new PieChartItemViewModel(ResHelper<Controls.Resources.Res>.Get("Common.NotApplicable"), _tableItems.Count(item => selector(item) == null), _tableItems.Count),
		};

		/// <summary>
		/// Return ColumnTemplate, you should have a dataContext with 'path' as property
		/// </summary>
		/// <param name="path">Path of the property</param>
		private DataTemplate GetDataTemplate(string path) =>
			(DataTemplate)XamlReader.Parse(@"<DataTemplate
                    xmlns:conv=""clr-namespace:Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters;assembly=Admin.Module.Statistic""
                    xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                    xmlns =""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                    xmlns:ctrl =""http://schemas.dalnolio.de/business/admin/controls"">
                    <Grid>
                        <Grid.Resources>
                            <conv:BoolToImageConverter x:Key=""BoolToImageConverter""/>
                        </Grid.Resources>
                        <ctrl:VelleNiaIcon HorizontalAlignment=""Center"" Content=""{Binding " + path +
@", Mode=OneWay, Converter={StaticResource BoolToImageConverter},ConverterParameter=icon}""
                                Foreground=""{Binding " + path +
@", Mode=OneWay, Converter={StaticResource BoolToImageConverter},ConverterParameter=color}""/>
                    </Grid>
                </DataTemplate>");
		/// <summary>
		/// Return ColumnTemplate, you should have a dataContext with 'path' as property and 'isVisiblePath' as visible property
		/// </summary>
		/// <param name="path">Path of the property</param>
		private DataTemplate GetDataTemplateWithIsEnabled(string path, string isVisiblePath) =>
			(DataTemplate)XamlReader.Parse(@"<DataTemplate
                    xmlns:conv=""clr-namespace:Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters;assembly=Admin.Module.Statistic""
                    xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                    xmlns =""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                    xmlns:ctrl =""http://schemas.dalnolio.de/business/admin/controls"">
                    <Grid>
                        <Grid.Resources>
                            <conv:BoolToImageConverter x:Key=""BoolToImageConverter""/>
                            <BooleanToVisibilityConverter x:Key=""Bool2Vis""/>
                        </Grid.Resources>
                        <ctrl:VelleNiaIcon  Visibility=""{Binding " + isVisiblePath +
@", Converter={StaticResource Bool2Vis}}"" HorizontalAlignment=""Center""
                       Content=""{Binding " + path +
@", Mode=OneWay, Converter={StaticResource BoolToImageConverter},ConverterParameter=icon}""
                       Foreground=""{Binding " + path +
@", Mode=OneWay, Converter={StaticResource BoolToImageConverter},ConverterParameter=color}""/>
                    </Grid>
                </DataTemplate>");

		/// <summary>
		/// Builds a fresh column list on each call. Four fixed columns come first, then one column
		/// for each feature that the options allow. Null options show every feature. As a side
		/// effect it replaces _tenantGridViewDataColumn. When the patch management option is on or
		/// unset, the patch management column is left out while CurrentTreeItem is null.
		/// </summary>
		public IEnumerable<GridViewColumn> InitGridViewColumns()
		{
			// Each call returns new column objects, so column state from earlier grids is not
			// carried over.
			List<GridViewColumn> columns = new List<GridViewColumn>();

			// The identity columns count all rows, while the feature columns below count only true
			// values through CountTrueValuesFunction.
			columns.Add(new ServerGridViewDataColumn() { DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.ServerName)), AggregateFunctions = { new CountFunction(), }, });
			columns.Add(new ServerAliasGridViewDataColumn() { DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.Alias)), AggregateFunctions = { new CountFunction(), }, });
			columns.Add(new GridViewDataColumn()
			{
				Header = ResHelper<Controls.Resources.Res>.Get("Common.MachineName"),
				DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.MachineName)),
				AggregateFunctions = { new CountFunction(), },
			});
			// Assigning inside Add both stores the new tenant column in the field and appends it,
			// keeping the field in step with the column the grid shows.
			columns.Add(_tenantGridViewDataColumn = new TenantGridViewDataColumn()
			{
				CurrentTreeItem = CurrentTreeItem,
				DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.TenantName)),
				AggregateFunctions = { new CountFunction(), },
			});

			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowGuardState)
			{
				// Each feature column binds a nullable flag and draws it with GetDataTemplate,
				// whose converter turns the same value into both the icon and its color.
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxGuard"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.GuardEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.GuardEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowOutbreakShieldState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxOutbreakShield"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.OutbreakShieldEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.OutbreakShieldEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowOutlookState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxOutlook"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.OutlookPluginEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.OutlookPluginEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowEmailState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxEmail"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.ScanMailsEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.ScanMailsEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowBankGuardState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxBankGuard"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.BankGuardEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.BankGuardEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowDeepRayState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxDeepRay"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.DeepRayEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.DeepRayEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowAmsiState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxAmsi"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.AmsiEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.AmsiEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowExploitProtectionState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxExploitProtection"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.ExploitProtectionEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.ExploitProtectionEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowAntiRansomwareState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxAntiRansomware"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.AntiRansomwareEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.AntiRansomwareEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowKeyboardGuardState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxKeyboardGuard"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.KeyboardGuardEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.KeyboardGuardEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowBehaviorBlockerState)
			{
				// This column uses the template that also binds IsBBPresent, so the icon is hidden
				// through the visibility converter when that flag is false.
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxBehaviorBlocker"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.BehaviorBlockerEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplateWithIsEnabled(nameof(ClientStatisticsItem.BehaviorBlockerEnabledOkay), nameof(ClientStatisticsItem.IsBBPresent))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowBeastState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxBeast"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.BeastEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplateWithIsEnabled(nameof(ClientStatisticsItem.BeastEnabledOkay), nameof(ClientStatisticsItem.IsBeastPresent))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowPatchManagementState)
			{
				// The column needs at least one selected server that reports the PatchManagement
				// capability in the service settings; a selection with no servers leaves it out.
				if (CurrentTreeItem != null && CurrentTreeItem.ServerNames.Any(x => _serviceSettings.HasCapabilities(x, Capabilities.PatchManagement)))
				{
					columns.Add(new GridViewDataColumn()
					{
						Header = ResHelper<Res>.Get("ClientsView.cbxPatchManagement"),
						DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.PatchManagementEnabledOkay)),
						AggregateFunctions = { new CountTrueValuesFunction() },
						CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.PatchManagementEnabledOkay))
					});
				}
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowFirewallState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxFirewall"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.FirewallEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.FirewallEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowWebProtectionState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxWebProtection"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.WebProtectionEnabledOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.WebProtectionEnabledOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowSignatureUpdateState)
			{
				// Signature state is drawn with the presence-aware template as well, bound to
				// IsAutoUpdateVirusDBPresent.
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxSignatures"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.AutoUpdateVirusDBOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplateWithIsEnabled(nameof(ClientStatisticsItem.AutoUpdateVirusDBOkay), nameof(ClientStatisticsItem.IsAutoUpdateVirusDBPresent))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowProgramUpdateState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxProgramData"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.AutoUpdateProgramOkay)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.AutoUpdateProgramOkay))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowEngineState)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxEngineState"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.EnginesOK)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.EnginesOK)),
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowSettingsApplied)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.cbxSettingsApplied"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.SettingsApplied)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.SettingsApplied))
				});
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowLastAccessOK)
			{
				columns.Add(new GridViewDataColumn()
				{
					Header = ResHelper<Res>.Get("ClientsView.ConnectionOK"),
					DataMemberBinding = new System.Windows.Data.Binding(nameof(ClientStatisticsItem.LastAccessOK)),
					AggregateFunctions = { new CountTrueValuesFunction() },
					CellTemplate = GetDataTemplate(nameof(ClientStatisticsItem.LastAccessOK))
				});
			}
			return columns;
		}

		public List<TileViewItem> GetChartItems()
		{
			// Counts are taken from _tableItems at the moment of the call, so it must run after
			// the table is filled; OnRefresh calls it in the fetch callback and OnConfigView after
			// new options are stored.
			List<TileViewItem> result = new List<TileViewItem>();

			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowGuardState)
			{
				// Feature tiles use the shared Enabled, Disabled and Not applicable labels through
				// GetEnabledPieChartItems.
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxGuard"), GetEnabledPieChartItems(item => item.GuardEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowOutbreakShieldState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxOutbreakShield"), GetEnabledPieChartItems(item => item.OutbreakShieldEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowOutlookState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxOutlook"), GetEnabledPieChartItems(item => item.OutlookPluginEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowEmailState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxEmail"), GetEnabledPieChartItems(item => item.ScanMailsEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowBankGuardState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxBankGuard"), GetEnabledPieChartItems(item => item.BankGuardEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowDeepRayState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxDeepRay"), GetEnabledPieChartItems(item => item.DeepRayEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowExploitProtectionState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxExploitProtection"), GetEnabledPieChartItems(item => item.ExploitProtectionEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowAntiRansomwareState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxAntiRansomware"), GetEnabledPieChartItems(item => item.AntiRansomwareEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowKeyboardGuardState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxKeyboardGuard"), GetEnabledPieChartItems(item => item.KeyboardGuardEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowBeastState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxBeast"), GetEnabledPieChartItems(item => item.BeastEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowAmsiState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxAmsi"), GetEnabledPieChartItems(item => item.AmsiEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowBehaviorBlockerState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxBehaviorBlocker"), GetEnabledPieChartItems(item => item.BehaviorBlockerEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowPatchManagementState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxPatchManagement"), GetEnabledPieChartItems(item => item.PatchManagementEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowFirewallState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxFirewall"), GetEnabledPieChartItems(item => item.FirewallEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowWebProtectionState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxWebProtection"), GetEnabledPieChartItems(item => item.WebProtectionEnabledOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowSignatureUpdateState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxSignatures"), GetEnabledPieChartItems(item => item.AutoUpdateVirusDBOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowProgramUpdateState)
			{
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxProgramData"), GetEnabledPieChartItems(item => item.AutoUpdateProgramOkay)));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowEngineState)
			{
				// The engine tile builds its three slices inline with its own OK and Not OK
				// labels, but it counts true, false and null the same way.
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxEngineState"), new[]
					{
						new PieChartItemViewModel(ResHelper<Res>.Get("ClientsView.EngineStateOK"), _tableItems.Count(item => item.EnginesOK ?? false), _tableItems.Count),
						new PieChartItemViewModel(ResHelper<Res>.Get("ClientsView.EngineStateNotOK"), _tableItems.Count(item => item.EnginesOK == false), _tableItems.Count),
						new PieChartItemViewModel(ResHelper<Controls.Resources.Res>.Get("Common.NotApplicable"), _tableItems.Count(item => item.EnginesOK == null), _tableItems.Count),
					}));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowSettingsApplied)
			{
				// Same three-way split for the settings-applied flag, labeled as applied or not
				// applied.
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.cbxSettingsApplied"), new[]
					{
						new PieChartItemViewModel(ResHelper<Res>.Get("ClientsView.SettingsApplied"), _tableItems.Count(item => item.SettingsApplied ?? false), _tableItems.Count),
						new PieChartItemViewModel(ResHelper<Res>.Get("ClientsView.ChangesNotApplied"), _tableItems.Count(item => item.SettingsApplied == false), _tableItems.Count),
						new PieChartItemViewModel(ResHelper<Controls.Resources.Res>.Get("Common.NotApplicable"), _tableItems.Count(item => item.SettingsApplied == null), _tableItems.Count),
					}));
			}
			if (_settings.ClientStatisticsOptions == null || _settings.ClientStatisticsOptions.ShowLastAccessOK)
			{
				// Same three-way split for LastAccessOK, under the connection header.
				result.Add(new TileViewItem(ResHelper<Res>.Get("ClientsView.ConnectionOK"), new[]
					{
						new PieChartItemViewModel(ResHelper<Res>.Get("ClientsView.LastAccessOK"), _tableItems.Count(item => item.LastAccessOK ?? false), _tableItems.Count),
						new PieChartItemViewModel(ResHelper<Res>.Get("ClientsView.LastAccessNotOK"), _tableItems.Count(item => item.LastAccessOK == false), _tableItems.Count),
						new PieChartItemViewModel(ResHelper<Controls.Resources.Res>.Get("Common.NotApplicable"), _tableItems.Count(item => item.LastAccessOK == null), _tableItems.Count),
					}));
			}

			return result;
		}

		/// <summary>
		/// Clears the table first, so old rows disappear even when nothing is selected. With a null
		/// tree item it returns at once, leaving the tiles and IsBusy as they were.
		/// </summary>
		private void OnRefresh(object obj)
		{
			_tableItems.Clear();
			if (CurrentTreeItem == null)
				return;

			// Tenants are read once before the request and captured by the callback, which uses
			// them to name each row's tenant.
			var tenants = CurrentTreeItem.ReadTenants();
			IsBusy = true;
			// Only selected items whose type is an agent and not an RSS agent are sent as IDs. The
			// callback receives the returned list, which may be null.
			_adminService.InvokeAsync<IDsParam, List<ClientStatisticsItem>>(_taskId, x => x.BeginGetClientStatistics, x => x.EndGetClientStatistics,
				CurrentTreeItem.SelectedClientTreeItems.Where(item => item.Type.IsAgent() && !item.Type.IsRssAgent()).ToIDsParam(),
				ref _taskId,
				a =>
				{
					// A null result empties the table, and the tiles and IsBusy are still updated
					// below, so the view leaves its busy state.
					if (a != null)
					{
						a.ForEach(p =>
						{
							// A tenant matches only when both its id and its server name agree,
							// the name compared without case. A row with TenantId 3 on "SRV1"
							// takes the name of tenant 3 on "srv1". A row with no match gets the
							// default-tenant label.
							p.TenantName = tenants.FirstOrDefault(tenant => tenant.Id == p.TenantId && tenant.ServerName.Equals(p.ServerName, StringComparison.InvariantCultureIgnoreCase))?.Name ?? ResHelper<Controls.Resources.Res>.Get("Common.DefaultTenant");
							// The alias comes from the admin settings for the row's server, which
							// fills the alias column.
							p.Alias = _settings.GetServerAlias(p.ServerName);
						});
						// The enriched rows replace the table in one operation, after every row
						// has its tenant name and alias set.
						_tableItems.ReplaceRange(a);
					}
					else
					{
						_tableItems.Clear();
					}
					// The tiles are rebuilt only after the table is replaced, because
					// GetChartItems counts the rows in _tableItems.
					TileViewItems.ReplaceRange(GetChartItems());
					IsBusy = false;
				});
		}

		/// <summary>
		/// Opens the options dialog. Init seeds it with the stored options, or with a new default
		/// ClientStatisticsOptions when none are stored. Click returns false when the dialog model
		/// is not a ConfigClientStatisticDialogViewModel. It returns true when the user did not
		/// confirm, leaving the settings untouched, and also after saving new options.
		/// </summary>
		private void OnConfigView(object obj)
		{
			_uiVisualizer.ShowDialogModel<IConfigClientStatisticDialogViewModel>(this, new DialogOptions()
			{
				Buttons = null,
				Title = ResHelper<Res>.Get("ClientsView.ConfigView"),
				Click = (o, b) =>
				{
					if (!(o is ConfigClientStatisticDialogViewModel vm))
						return false;
					if (!vm.IsOK)
						return true;

					// A deep clone is stored, so later edits to the dialog's options object do not
					// reach the saved settings.
					_settings.ClientStatisticsOptions = vm.Options.DeepClone();
					// The columns and tiles are rebuilt from the existing rows under the new
					// options, without a new server request.
					_gridViewColumns.ReplaceRange(InitGridViewColumns());
					TileViewItems.ReplaceRange(GetChartItems());
					return true;
				},
				Init = o => (o as ConfigClientStatisticDialogViewModel)?.Init(_settings.ClientStatisticsOptions ?? new Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models.ClientStatisticsOptions()),
			});
		}
	}
}
