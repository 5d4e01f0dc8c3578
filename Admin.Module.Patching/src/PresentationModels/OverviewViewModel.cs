/*
 * Runs the patch overview page: it loads patch rows for the selected client tree nodes from the
 * admin service, page by page, and derives four charts (priority, vendor, product, machine name)
 * from the loaded rows that pass the grid filter. Each chart refresh takes a snapshot of the rows
 * and the filter on the UI context through PrepareChartData, groups and counts on a background
 * task, then hands the results back with _uiSync.Execute. Commands act on the selected rows to
 * schedule detect, deploy or rollback jobs, block or unblock patches, or show patch details, and
 * update row states locally when the service call completes. Tile states, tile positions, page
 * size and chart height are kept in the admin settings. The notification-bar subscription made in
 * the constructor is removed in Dettach, which also disposes the chart views.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using State = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxclientpatchstate.State;

#endregion

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels {
  /// <summary>
  /// MEF exports this as IOverviewViewModel; with NonShared each import gets its own instance, and
  /// each instance subscribes to the messenger on its own.
  /// </summary>
  [Export(typeof (IOverviewViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public sealed class OverviewViewModel : PagingGridViewModel<OverviewItemViewModel>, IAttachable, IOverviewViewModel {
    /// <summary>
    /// Bound as-is, with no collection view; RefreshChartData replaces its whole content on the UI
    /// context.
    /// </summary>
    private readonly ObservableCollectionEx<PriorityChartItemViewModel> _priorityChartItems;
    /// <summary>
    /// Backing stores for the vendor, product and machine-name charts; the views below wrap them,
    /// and the Refresh*ChartData methods replace their content with ReplaceRange.
    /// </summary>
    private readonly ObservableCollectionEx<ChartItem> _vendorChartItems;
    private readonly ObservableCollectionEx<ChartItem> _productChartItems;
    private readonly ObservableCollectionEx<ChartItem> _machineNameChartItems;
    /// <summary>
    /// A single instance that the ContextMenu getter clears and refills on every read.
    /// </summary>
    private readonly ObservableCollectionEx<MenuItemModel> _contextMenu;
    /// <summary>
    /// Deep copy of the last tree selection; it stays null until OnClientTreeSelected runs, and
    /// IsContentDisabled and OnRefresh check for that.
    /// </summary>
    private ClientTreeSelectEventParam _currentTreeItem;
    /// <summary>
    /// Views exposed to the chart controls; they wrap the stores above and are disposed in Dispose.
    /// </summary>
    private readonly QueryableCollectionView _vendorChartItemsSource;
    private readonly QueryableCollectionView _productChartItemsSource;
    private readonly QueryableCollectionView _machineNameChartItemsSource;

    /// <summary>
    /// All commands are assigned once in the constructor and never replaced.
    /// </summary>
    public ICommand RefreshCommand { get; private set; }
    public ICommand SelectionChangedCommand { get; private set; }
    public ICommand ShowDetailsCommand { get; private set; }
    public ICommand AddDeployJobCommand { get; private set; }
    public ICommand AddDetectJobCommand { get; private set; }
    public ICommand AddRollbackJobCommand { get; private set; }
    public ICommand BlockPatchCommand { get; private set; }
    public ICommand UnblockPatchCommand { get; private set; }
    public ICommand AbortLoadCommand { get; private set; }
    public ICommand LoadChildrenCommand { get; private set; }

    /// <summary>
    /// Acts only on Pending requests: it marks a filter as active, asks the view to apply filters
    /// for that request type, then clears the request type stored in settings.
    /// </summary>
    public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e) {
      if (e.RequestType == NotificationBarRequestType.Pending) {
        IsFilterOrGroupActive = true;
        (View as Overview)?.ApplyFilters(e.RequestType);
        _settings.NotificationBarRequestType = null;
      }
    }

    /// <summary>
    /// The order matters: the collections exist before the saved page size is applied, and the
    /// PageSize override reloads on change. No tree item is selected yet, so that reload only
    /// clears _items.
    /// </summary>
    [ImportingConstructor]
    public OverviewViewModel(IAdminServiceProvider adminService,
                             IUIVisualizerService uiVisualizer,
                             IMessenger messenger,
                             IAdminSettings settings,
                             IAdminServiceSettings serviceSettings,
                             IUISyncContext uiSync)
      : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings, true) {
      _priorityChartItems = new ObservableCollectionEx<PriorityChartItemViewModel>();
      _vendorChartItems = new ObservableCollectionEx<ChartItem>();
      _productChartItems = new ObservableCollectionEx<ChartItem>();
      _machineNameChartItems = new ObservableCollectionEx<ChartItem>();
      _contextMenu = new ObservableCollectionEx<MenuItemModel>();
      // Goes through the overridden setter, which resets PageIndex, calls OnRefresh and saves the
      // size again.
      if (_settings.PatchOverviewPageSize.HasValue) {
        PageSize = _settings.PatchOverviewPageSize.Value;
      }
      // Each view wraps the same store, so a ReplaceRange on the store shows up in the bound
      // chart.
      _machineNameChartItemsSource = new QueryableCollectionView(_machineNameChartItems);
      _vendorChartItemsSource = new QueryableCollectionView(_vendorChartItems);
      _productChartItemsSource = new QueryableCollectionView(_productChartItems);
      RefreshCommand = new DelegateCommand(OnRefresh);
      SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
      // Needs exactly one selected row, because OnShowDetails reads only the first.
      ShowDetailsCommand = new DelegateCommand(OnShowDetails, o => SelectedItems.Count == 1);
      // The job commands need at least one selected row and write access as computed by
      // IsWriteMode.
      AddDeployJobCommand = new DelegateCommand(OnAddDeployJob, o => SelectedItems.Any() && IsWriteMode);
      AddDetectJobCommand = new DelegateCommand(OnAddDetectJob, o => SelectedItems.Any() && IsWriteMode);
      // Rollback is enabled only when every selected row can be uninstalled and is Finished; one
      // Finished row plus one Failed row disables it.
      AddRollbackJobCommand = new DelegateCommand(OnAddRollbackJob,
                                                  o =>
                                                  SelectedItems.Any() && IsWriteMode
                                                  && SelectedItems.All(item => item.CanUninstall
                                                                               && item.State == State.Finished));
      // Enabled when any selected row is not yet blacklisted, so a mixed selection enables both
      // Block and Unblock.
      BlockPatchCommand = new DelegateCommand(OnBlockPatch,
                                              o =>
                                              SelectedItems.Count >= 1 && IsWriteMode
                                              && SelectedItems.Any(item => item.IsBlacklisted == false));
      UnblockPatchCommand = new DelegateCommand(OnUnblockPatch,
                                                o =>
                                                SelectedItems.Count >= 1 && IsWriteMode
                                                && SelectedItems.Any(item => item.IsBlacklisted));
      // Cancels the running service task. It then clears the id so the CanExecute below and
      // OnRefresh see no task, and clears the loading flag.
      AbortLoadCommand = new DelegateCommand(o =>
                                             {
                                               _adminService.Cancel(_taskId);
                                               _taskId = Guid.Empty;
                                               IsLoading = false;
                                             },
                                             o => _taskId != Guid.Empty);
      // Fetches superseded child rows lazily when a row is expanded.
      LoadChildrenCommand = new DelegateCommand(OnLoadChildren);

      // Paired with the Unsubscribe in Dettach.
      _messenger.Subscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
      // The view is created here and bound to this instance as its DataContext.
      View = new Overview();
      View.DataContext = this;
    }

    /// <summary>
    /// Set in OnClientTreeSelected for home-server or WinLima root nodes, and sent as
    /// PendingAndCriticalOnly in LoadNewPageTask.
    /// </summary>
    public bool IsTenantOrWinLimaRoot {
      get { return GetValue<bool>(); }
      set { SetValue(value); }
    }

    /// <summary>
    /// With no saved height the charts take one star share of the space. After a save the getter
    /// returns the stored number as an absolute (pixel) length, because the setter stores only
    /// value.Value and not the unit.
    /// </summary>
    public GridLength ChartsHeight {
      get {
        if (!_settings.OverviewChartsHeight.HasValue) {
          return new GridLength(1, GridUnitType.Star);
        }
        return new GridLength(_settings.OverviewChartsHeight.Value);
      }
      set {
        // Comparing against the getter skips the settings write and the notification when the same
        // length is set again.
        if (!ChartsHeight.Equals(value)) {
          _settings.OverviewChartsHeight = value.Value;
          NotifyPropertyChanged("ChartsHeight");
        }
      }
    }

    /// <summary>
    /// The charts are recomputed from the newly filtered rows whenever a filter descriptor changes.
    /// </summary>
    protected override void FilterDescriptors_ItemChanged(object sender, ItemChangedEventArgs<IFilterDescriptor> e) {
      RefreshChartData();
      base.FilterDescriptors_ItemChanged(sender, e);
    }

    /// <summary>
    /// Any change to the row collection also recomputes the charts.
    /// </summary>
    protected override void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
      RefreshChartData();
      base.CollectionChanged(sender, e);
    }

    /// <summary>
    /// Detaches in order: base detach, then the messenger unsubscribe, then disposal of the chart
    /// views.
    /// </summary>
    public override void Dettach() {
      base.Dettach();
      _messenger.Unsubscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
      Dispose();
    }

    /// <summary>
    /// Stored as an int in settings; a missing value reads as 0 cast to the enum. Minimized shows
    /// the top 5 vendors and any other state shows the top 10, so a change recomputes the vendor
    /// chart.
    /// </summary>
    public TileViewItemState VendorTileState {
      get { return (TileViewItemState)(_settings.PatchesOverviewVendorTileState ?? 0); }
      set {
        if (VendorTileState != value) {
          _settings.PatchesOverviewVendorTileState = (int)value;
          NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<OverviewViewModel>(p => p.VendorTileState));
          // With no rows there is nothing to recompute.
          if (ItemsSource.TotalItemCount > 0) {
            // The next line reads tmp and filter, so Send must have finished PrepareChartData on
            // the UI context before it returns; the grouping then runs off the UI thread.
            Task.Factory.StartNew(() => {
              List<OverviewItemViewModel> tmp = null;
              Predicate<object> filter = null;

              _uiSync.Send(new Action(() => { PrepareChartData(out tmp, out filter); }));
              RefreshVendorChartData(tmp, filter);
            });
          }
        }
      }
    }

    /// <summary>
    /// Same pattern as VendorTileState, but for the product chart's top 5 or top 10; here the
    /// recompute starts without checking the row count.
    /// </summary>
    public TileViewItemState ProductTileState {
      get { return (TileViewItemState)(_settings.PatchesOverviewProductTileState ?? 0); }
      set {
        if (ProductTileState != value) {
          _settings.PatchesOverviewProductTileState = (int)value;
          NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<OverviewViewModel>(p => p.ProductTileState));
          Task.Factory.StartNew(() => {
            List<OverviewItemViewModel> tmp = null;
            Predicate<object> filter = null;

            _uiSync.Send(new Action(() => { PrepareChartData(out tmp, out filter); }));
            RefreshProductChartData(tmp, filter);
          });
        }
      }
    }

    /// <summary>
    /// Same pattern for the machine-name chart, skipped when there are no rows.
    /// </summary>
    public TileViewItemState MachineNameTileState {
      get { return (TileViewItemState)(_settings.PatchesOverviewMachineNameTileState ?? 0); }
      set {
        if (MachineNameTileState != value) {
          _settings.PatchesOverviewMachineNameTileState = (int)value;
          NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<OverviewViewModel>(p => p.MachineNameTileState));
          if (ItemsSource.TotalItemCount > 0) {
            Task.Factory.StartNew(() => {
              List<OverviewItemViewModel> tmp = null;
              Predicate<object> filter = null;

              _uiSync.Send(new Action(() => { PrepareChartData(out tmp, out filter); }));
              RefreshClientChartData(tmp, filter);
            });
                    }
        }
      }
    }

    /// <summary>
    /// Only saved and announced; the priority chart has no top-N limit, so its tile state does not
    /// change its data.
    /// </summary>
    public TileViewItemState PriorityTileState {
      get { return (TileViewItemState)(_settings.PatchesOverviewPriorityTileState ?? 0); }
      set {
        if (PriorityTileState != value) {
          _settings.PatchesOverviewPriorityTileState = (int)value;
          NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<OverviewViewModel>(p => p.PriorityTileState));
        }
      }
    }

    /// <summary>
    /// The tile order is kept in settings; setting the same value neither saves nor notifies.
    /// </summary>
    public int VendorTilePosition {
      get { return _settings.PatchesOverviewVendorTilePosition; }
      set {
        if (VendorTilePosition != value) {
          _settings.PatchesOverviewVendorTilePosition = value;
          NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<OverviewViewModel>(p => p.VendorTilePosition));
        }
      }
    }

    /// <summary>
    /// Same rule as VendorTilePosition, for the product tile.
    /// </summary>
    public int ProductTilePosition {
      get { return _settings.PatchesOverviewProductTilePosition; }
      set {
                if (ProductTilePosition != value) {
                _settings.PatchesOverviewProductTilePosition = value;
                NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<OverviewViewModel>(p => p.ProductTilePosition));
                }
      }
    }

    /// <summary>
    /// Same rule for the machine-name tile.
    /// </summary>
    public int MachineNameTilePosition {
      get { return _settings.PatchesOverviewMachineNameTilePosition; }
      set {
        if (MachineNameTilePosition != value) {
          _settings.PatchesOverviewMachineNameTilePosition = value;
          NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<OverviewViewModel>(p => p.MachineNameTilePosition));
        }
      }
    }

    /// <summary>
    /// Same rule for the priority tile.
    /// </summary>
    public int PriorityTilePosition {
      get { return _settings.PatchesOverviewPriorityTilePosition; }
      set {
        if (PriorityTilePosition != value) {
          _settings.PatchesOverviewPriorityTilePosition = value;
          NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<OverviewViewModel>(p => p.PriorityTilePosition));
        }
      }
    }

    /// <summary>
    /// Exposes the priority store directly; the other charts are exposed through their views below.
    /// </summary>
    public ObservableCollectionEx<PriorityChartItemViewModel> PriorityChartItems {
      get { return _priorityChartItems; }
    }

        public QueryableCollectionView VendorChartItemsSource {
      get { return _vendorChartItemsSource; }
    }

    public QueryableCollectionView ProductChartItemsSource {
      get { return _productChartItemsSource; }
    }

    public QueryableCollectionView MachineNameChartItemsSource {
      get { return _machineNameChartItemsSource; }
    }

    /// <summary>
    /// Loads children once, only for rows with details. It asks the service for superseded items by
    /// netgroup, server and patch id, and wraps each result in a new row view model.
    /// </summary>
    private void OnLoadChildren(object obj) {
      var model = obj as OverviewItemViewModel;
      if (model != null && model.HasDetails) {
        // A row that already has children makes no call, so later expansions reuse the first
        // result.
        if (model.Children == null || !model.Children.Any()) {
          IsBusy = true;
          _adminService.InvokeAsync<GetSupersededOverviewParam, List<PatchingOverviewItem>>(s => s.BeginGetSupersededOverview,
                                    e => e.EndGetSupersededOverview,
                                    new GetSupersededOverviewParam() {NetgroupID = model.PatchingOverviewItem.NetgroupID, ServerName = model.ServerName, PatchID = model.PatchID},
                                    a => {
                                      // A null or empty result leaves the children untouched, so
                                      // the next expansion asks again; IsBusy is cleared either
                                      // way.
                                      if (a != null && a.Any()) {
                                        model.Children.ReplaceRange(a.Select(item => new OverviewItemViewModel(item)));
                                      }
                                      IsBusy = false;
                                    });
        }
      }
    }

    /// <summary>
    /// True with no selection or when a virtual root node is selected; LoadNewPageTask then yields
    /// no tasks.
    /// </summary>
    public bool IsContentDisabled {
      get { return _currentTreeItem == null || _currentTreeItem.Current.Type.IsVirtualRoot(); }
    }

    /// <summary>
    /// True when any server of the selected Windows nodes is known in the service settings, is in
    /// write mode, and is either not a home server or has a valid license. For example, an
    /// unlicensed home server does not count, but a second non-home server in write mode does. This
    /// expects _currentTreeItem to be set.
    /// </summary>
    public bool IsWriteMode {
      get {
        return _currentTreeItem.SelectedWindowsNodes.ToServerNames()
                               .Any(s => _serviceSettings.Server.ContainsKey(s)
                                         && _serviceSettings.Server[s].IsWriteMode &&
                                         (_serviceSettings.Server[s].IsHomeServer == false || _serviceSettings.Server[s].IsValidLicense));
      }
    }

    /// <summary>
    /// Takes a copy of the selection and sets the root flag before the reload starts. It resets to
    /// page 1, reloads, and asks the service whether patch management is disabled on the selected
    /// nodes.
    /// </summary>
    public override void OnClientTreeSelected(ClientTreeSelectedEvent ev) {
      _currentTreeItem = ev.Param.DeepClone();
      IsTenantOrWinLimaRoot = _currentTreeItem.Current.Type == NetgroupType.HomeServerRoot || _currentTreeItem.Current.Type == NetgroupType.WinLimaRoot;
      PageIndex = 1;

      OnRefresh(null);
      // The reply sets ShowWarning asynchronously, after the reload has already been started.
      _adminService.InvokeAsync<IDsParam, bool>(s => s.BeginHasDisabledPatchManagement,
                                e => e.EndHasDisabledPatchManagement,
                                _currentTreeItem.SelectedWindowsNodes.ToIDsParam(),
                                r => ShowWarning = r);

      // Both properties are computed from _currentTreeItem and have no setter, so their change
      // notifications are raised here by hand.
      NotifyPropertyChanged("IsWriteMode");
      NotifyPropertyChanged("IsContentDisabled");
    }

        /// <summary>
        /// Driven by the HasDisabledPatchManagement reply in OnClientTreeSelected.
        /// </summary>
        public bool ShowWarning {
      get { return GetValue(false); }
      set { SetValue(value); }
    }

    /// <summary>
    /// Set from HasPendingPatchDownloads on each loaded page.
    /// </summary>
    public bool ShowPendingPatchesWarning {
      get { return GetValue(false); }
      set { SetValue(value); }
    }

        /// <summary>
        /// Refills the same collection on every read, so a binding keeps its reference while the
        /// labels and commands are rebuilt. The parameterless entries divide the refresh, job,
        /// block and properties groups.
        /// </summary>
        public ObservableCollectionEx<MenuItemModel> ContextMenu {
      get {
        _contextMenu.Clear();
        _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", ResHelper<Controls.Resources.Res>.Get("Common.Refresh"), RefreshCommand));
        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-PatchesView.NewDetectJob", ResHelper<Resources.Res>.Get("PatchesView.NewDetectJob"), AddDetectJobCommand));
        _contextMenu.Add(new MenuItemModel("Id-PatchesView.NewDeployJob", ResHelper<Resources.Res>.Get("PatchesView.NewDeployJob"), AddDeployJobCommand));
        _contextMenu.Add(new MenuItemModel("Id-PatchesView.NewRollback", ResHelper<Resources.Res>.Get("PatchesView.NewRollback"), AddRollbackJobCommand));
        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-PatchesView.Block", ResHelper<Resources.Res>.Get("PatchesView.Block"), BlockPatchCommand));
        _contextMenu.Add(new MenuItemModel("Id-PatchesView.UnBlock", ResHelper<Resources.Res>.Get("PatchesView.UnBlock"), UnblockPatchCommand));
        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-Common.Properties", ResHelper<Controls.Resources.Res>.Get("Common.Properties"), ShowDetailsCommand));
        return _contextMenu;
      }
    }

    /// <summary>
    /// Defaults to 10000 when never set. A real change goes back to page 1, reloads, and saves the
    /// size; setting the same value does nothing.
    /// </summary>
    public override int PageSize {
      get { return GetValue(10000); }
      set {
        if (SetValue(value)) {
          PageIndex = 1;
          OnRefresh(null);
          _settings.PatchOverviewPageSize = value;
        }
      }
    }

    /// <summary>
    /// Exposes the grid row collection; it is also the lock object for the snapshot copies.
    /// </summary>
    public ObservableCollectionEx<OverviewItemViewModel> Items {
      get { return _items; }
    }

    /// <summary>
    /// The current grid selection that every command reads.
    /// </summary>
    public ObservableCollectionEx<OverviewItemViewModel> SelectedItems {
      get { return _selectedItems; }
    }

    /// <summary>
    /// Asks the service to blacklist the patch ids of all selected rows. When it finishes, every
    /// loaded row with one of those ids is marked blacklisted, not only the selected ones. For
    /// example, with patch P on machines A and B and only A selected, both rows change.
    /// </summary>
    private void OnBlockPatch(object obj) {
      _adminService.InvokeAsync(s => s.BeginBlacklistPatches,
                                e => e.EndBlacklistPatches,
                                new BlacklistPatchParam() {IDs = new IDsParam(SelectedItems.Select(s => s.PatchIDParam)), Blacklist = true},
                                () => {
                                  // The selection is read again when the call completes, so it
                                  // reflects the selection at that moment.
                                  var selectedIDs = new HashSet<IDParam>(SelectedItems.Select(item => item.PatchIDParam));

                                  List<OverviewItemViewModel> tmp;
                                  // The rows are copied under the same lock that PrepareChartData
                                  // uses, and the flags are then set on the copy's items.
                                  lock (Items) {
                                    tmp = Items.ToList();
                                  }
                                  foreach (var oItem in tmp.Where(item => selectedIDs.Contains(item.PatchIDParam))) {
                                    oItem.IsBlacklisted = true;
                                  }
                                });
    }

    /// <summary>
    /// Mirrors OnBlockPatch with Blacklist false and clears the flag on every loaded row that
    /// shares a selected patch id.
    /// </summary>
    private void OnUnblockPatch(object obj) {
      _adminService.InvokeAsync(s => s.BeginBlacklistPatches,
                                e => e.EndBlacklistPatches,
                                new BlacklistPatchParam() {IDs = new IDsParam(SelectedItems.Select(s => s.PatchIDParam)), Blacklist = false},
                                () => {
                                  var selectedIDs = new HashSet<IDParam>(SelectedItems.Select(item => item.PatchIDParam));
                                  List<OverviewItemViewModel> tmp;
                                  lock (Items) {
                                    tmp = Items.ToList();
                                  }
                                  foreach (var oItem in tmp.Where(item => selectedIDs.Contains(item.PatchIDParam))) {
                                    oItem.IsBlacklisted = false;
                                  }
                                });
    }

    /// <summary>
    /// Opens the detect-job dialog. It passes the machine name only when exactly one row is
    /// selected, plus the write-mode flag and a default detect configuration.
    /// </summary>
    private void OnAddDetectJob(object obj) {
      _uiVisualizer.ShowDialogModel<IDetectJobDialogViewModel>(this,
                                                               new DialogOptions()
                                                                 {
                                                                   AllowResize = true,
                                                                   Title = ResHelper<Resources.Res>.Get("PatchesView.Detect"),
                                                                   Init = o2 => {
                                                                            var dialog = o2 as IDetectJobDialogViewModel;
                                                                            if (dialog != null) {
                                                                              dialog.Init(SelectedItems.Count == 1 ? SelectedItems.First().MachineName : string.Empty,
                                                                                     false,
                                                                                     IsWriteMode,
                                                                                     new DetectConfigJobViewModel(DetectJobConfigItem.GetDefault()),
                                                                                     null,
                                                                                     null);
                                                                            }
                                                                          },
                                                                   Click = (o2, b) => {
                                                                             // Cancelling or closing returns true, which lets the
                                                                             // dialog close without doing anything.
                                                                             if (!b.IsCommit()) {
                                                                               return true;
                                                                             }

                                                                             var viewModel = o2 as DetectJobDialogViewModel;
                                                                             // Returning false keeps the dialog open while the
                                                                             // input is invalid.
                                                                             if (!viewModel.IsValid()) {
                                                                               return false;
                                                                             }

                                                                             IsBusy = true;
                                                                             // Maps each selected row's machine to its patch id
                                                                             // to build the job request.
                                                                             var operatorDict = SelectedItems.ToDictionaryEx(item => item.MachineNameParam, item => item.PatchID);
                                                                             // _taskId is passed by ref; it is the same field
                                                                             // that OnRefresh and AbortLoadCommand cancel.
                                                                             _adminService.InvokeAsync(s => s.BeginAddDetectJobsByPatchID,
                                                                                                       e => e.EndAddDetectJobsByPatchID,
                                                                                                       new AddDetectJobsByPatchIDParam() {IDs = operatorDict, Name = viewModel.Job.Name, DateTime = viewModel.Job.DateTime, Days = viewModel.Job.Days, Interval = viewModel.Job.Interval, AutoDeploy = viewModel.Job.AutoDeploy},
                                                                                                       ref _taskId,
                                                                                                       () => {
                                                                                                         // On completion every row selected at that moment is
                                                                                                         // marked Scheduled, without reloading from the
                                                                                                         // service.
                                                                                                         IsBusy = false;
                                                                                                         foreach (var item in SelectedItems) {
                                                                                                           item.State = State.Scheduled;
                                                                                                         }
                                                                                                       });
                                                                             // The dialog closes right away; the service call
                                                                             // finishes in the background.
                                                                             return true;
                                                                           }
                                                                 });
    }

    /// <summary>
    /// Same flow as OnAddDetectJob, but for deploy jobs. The dialog starts with the default option,
    /// 0 minutes and the current time, and success marks the selected rows Waiting.
    /// </summary>
    private void OnAddDeployJob(object obj) {
      _uiVisualizer.ShowDialogModel<IDeployJobDialogViewModel>(this,
                                                               new DialogOptions()
                                                                 {
                                                                   AllowResize = true,
                                                                   Title = ResHelper<Resources.Res>.Get("PatchesView.Deploy"),
                                                                   Init = o2 => {
                                                                            var dialog = o2 as IDeployJobDialogViewModel;
                                                                            if (dialog != null) {
                                                                              dialog.Init(SelectedItems.Count == 1 ? SelectedItems.First().MachineName : string.Empty,
                                                                                     false,
                                                                                     TabPpxdeployjobconfig.Option.Default,
                                                                                     0, null, DateTime.Now, true, null);
                                                                            }
                                                                          },
                                                                   Click = (o2, b) => {
                                                                             if (!b.IsCommit()) {
                                                                               return true;
                                                                             }

                                                                             var viewModel = o2 as DeployJobDialogViewModel;
                                                                             if (!viewModel.IsValid()) {
                                                                               return false;
                                                                             }

                                                                             IsBusy = true;
                                                                             // Same machine-to-patch mapping as the detect job.
                                                                             var operatorDict = SelectedItems.ToDictionaryEx(item => item.MachineNameParam, item => item.PatchID);
                                                                             _adminService.InvokeAsync(s => s.BeginAddDeployJobsByPatchID,
                                                                                                       e => e.EndAddDeployJobsByPatchID,
                                                                                                       new AddDeployJobsByPatchIDParam() {DateTime = viewModel.SelectedDateTime, Name = viewModel.Name, Option = viewModel.Option, OptionMinutes = viewModel.OptionMinutes, IDs = operatorDict},
                                                                                                       ref _taskId,
                                                                                                       () => {
                                                                                                         IsBusy = false;
                                                                                                         foreach (var item in SelectedItems) {
                                                                                                           item.State = State.Waiting;
                                                                                                         }
                                                                                                       });
                                                                             return true;
                                                                           }
                                                                 });
    }

    /// <summary>
    /// Asks only for a job name, then sends a deploy request with IsRollback set, the current time
    /// and the default option. When it completes, the selected rows are marked Pending.
    /// </summary>
    private void OnAddRollbackJob(object obj) {
      _uiVisualizer.ShowInputDialog(this, ResHelper<Controls.Resources.Res>.Get("DeployJobDialog.RollbackTitle"), ResHelper<Controls.Resources.Res>.Get("Common.JobName"), ResHelper<Controls.Resources.Res>.Get("Common.NewRollbackJob"), name => {
        var operatorDict = SelectedItems.ToDictionaryEx(item => item.MachineNameParam, item => item.PatchID);
        _adminService.InvokeAsync(s => s.BeginAddDeployJobsByPatchID,
                                  e => e.EndAddDeployJobsByPatchID,
                                  new AddDeployJobsByPatchIDParam() {DateTime = DateTime.Now, Name = name, Option = TabPpxdeployjobconfig.Option.Default, OptionMinutes = 0, IsRollback = true, IDs = operatorDict},
                                  ref _taskId,
                                  () => {
                                    IsBusy = false;
                                    foreach (var item in SelectedItems) {
                                      item.State = State.Pending;
                                    }
                                  });
      });
    }

    /// <summary>
    /// Fetches the signature of the first selected patch. The details dialog opens only when
    /// exactly one signature comes back, with its title taken from that signature.
    /// </summary>
    private void OnShowDetails(object obj) {
      _adminService.InvokeAsync<IDsParam, List<PatchSignature>>(s => s.BeginGetPatchSignaturesByIDs,
                                e => e.EndGetPatchSignaturesByIDs,
                                new IDsParam(SelectedItems.First().PatchIDParam),
                                a => {
                                  if (a != null && a.Count == 1) {
                                    _uiVisualizer.ShowDialogModel<IPatchDetailsDialogViewModel>(this,
                                                                                                new DialogOptions() {
                                                                                                  Title = a.First().Title,
                                                                                                  Init = o =>
                                                                                                         (o as PatchDetailsDialogViewModel)?.Update(new PatchSignatureItemViewModel(a.First())),
                                                                                                  Buttons = new DialogButton[1]
                                                                                                });
                                  }
                                });
    }

    /// <summary>
    /// Cancels any running task first. With a selection that has Windows nodes it clears the rows
    /// and charts and starts LoadItemsTask, and on completion clears the busy flag and the task id.
    /// Otherwise it only empties the rows.
    /// </summary>
    protected override void OnRefresh(object o) {
      if (_taskId != Guid.Empty) {
        _adminService.Cancel(_taskId);
        _taskId = Guid.Empty;
      }
      if (_currentTreeItem != null && _currentTreeItem.SelectedWindowsNodes.Any()) {
        IsBusy = true;
        ClearAction();
        _adminService.InvokeAsync(LoadItemsTask(), ref _taskId, () => {
          IsBusy = false;
          _taskId = Guid.Empty;
        });
        return;
      }
      _items.Clear();
      IsLoading = false;
    }

    /// <summary>
    /// Clears the rows and all four chart stores, so no chart shows counts from an earlier
    /// selection.
    /// </summary>
    private void ClearAction() {
      Items.Clear();
      _priorityChartItems.Clear();
      _vendorChartItems.Clear();
      _productChartItems.Clear();
      _machineNameChartItems.Clear();
    }

    /// <summary>
    /// Yields two tasks that the caller must run in order: the second reads result, which the first
    /// task's callback assigns. With content disabled it yields none.
    /// </summary>
    protected override IEnumerable<Task> LoadNewPageTask() {
      GetPatchingOverviewResult result = null;

      if (IsContentDisabled) {
        yield break;
      }

      // In auto-load mode each call asks for the next page (_lastPageIndex is pre-incremented)
      // with no page size; otherwise it uses PageIndex and PageSize.
      yield return _adminService.InvokeAsync<GetPatchingOverviewParam, GetPatchingOverviewResult>(s => s.BeginGetPatchingOverview,
                                          e => e.EndGetPatchingOverview,
                                          new GetPatchingOverviewParam() {
                                            NetgroupIDs = _currentTreeItem.SelectedWindowsNodes.ToIDsParam(),
                                            PageIndex = AutoLoadGrids ? ++_lastPageIndex : PageIndex,
                                            PageSize = AutoLoadGrids ? (int?) null : PageSize,
                                            PendingAndCriticalOnly = IsTenantOrWinLimaRoot
                                          }, r => result = r);
      yield return _uiSync.Execute(() => {
        if (result != null && result.Items != null) {
          ShowPendingPatchesWarning = result.HasPendingPatchDownloads;
          // The page count is set in paged mode, or on the first auto-loaded page. For example,
          // TotalCount 25001 with PageSize 10000 gives ceiling(2.5001) = 3, and TotalCount 0 gives
          // the minimum of 1.
          if (!AutoLoadGrids || _lastPageIndex == 1) {
            PageCount = Math.Max(1, (int) Math.Ceiling(result.Items.TotalCount/(double) PageSize));
          }
          // Rows are added only when the page has items, and the charts are then recomputed.
          if (result.Items.PayLoad.Any()) {
            Items.AddRange(result.Items.PayLoad.Select(sig => new OverviewItemViewModel(sig)));
            RefreshChartData();
          }
        }
      });
    }

    /// <summary>
    /// Runs off the UI thread on a snapshot. It keeps non-null rows that pass the grid filter and
    /// are Failed, None, Scheduled or Waiting, groups them by vendor, and takes the 5 (minimized)
    /// or 10 largest groups. Only the final replace runs on the UI context.
    /// </summary>
    private void RefreshVendorChartData(List<OverviewItemViewModel> tmp, Predicate<object> filter) {
      var vendorItems = new ObservableCollectionEx<ChartItem>(tmp.Where(item => (filter == null || filter(item)) && item != null && (item.State == State.Failed || item.State == State.None || item.State == State.Scheduled || item.State == State.Waiting))
                                                                 .GroupBy(k => k.PatchVendor)
                                                                 .OrderByDescending(k => k.Count())
                                                                 .Take(VendorTileState == TileViewItemState.Minimized ? 5 : 10)
                                                                 .Select(k => new ChartItem() {Description = k.Key, Count = k.Count()}));

      _uiSync.Execute(() => { _vendorChartItems.ReplaceRange(vendorItems); });
    }

    /// <summary>
    /// Splits each row's product list on commas and drops empty parts. Names that contain "windows
    /// server" or "datacenter edition" map to "Windows Server", other names that contain "windows"
    /// map to "Windows", and the rest stay as they are.
    /// </summary>
    private void RefreshProductChartData(List<OverviewItemViewModel> tmp, Predicate<object> filter) {
      var productItemsTmp = tmp.Where(item => (filter == null || filter(item)) && item != null && (item.State == State.Failed || item.State == State.None || item.State == State.Scheduled || item.State == State.Waiting))
                               .SelectMany(k => k.PatchProduct.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries)
                                                 .Select(item => item.Contains("windows server", StringComparison.OrdinalIgnoreCase) ||
                                                                 item.Contains("datacenter edition", StringComparison.OrdinalIgnoreCase)
                                                                   ? "Windows Server"
                                                                   : item.Contains("windows", StringComparison.OrdinalIgnoreCase) ? "Windows" : item)
                                                 .Distinct())
                               .ToList();
      // Same top 5 or top 10 by count as the vendor chart, using ProductTileState.
      var productItems = new ObservableCollectionEx<ChartItem>(productItemsTmp.GroupBy(k => k).OrderByDescending(k => k.Count()).Take(ProductTileState == TileViewItemState.Minimized ? 5 : 10)
                                                                              .Select(k => new ChartItem() {Description = k.Key, Count = k.Count()}));
      _uiSync.Execute(() => { _productChartItems.ReplaceRange(productItems); });
    }

    /// <summary>
    /// Groups the open-state rows by machine name, ignoring case, through GenericComparer. Each
    /// label is the name of the first row in its group, so it keeps that row's casing.
    /// </summary>
    private void RefreshClientChartData(List<OverviewItemViewModel> tmp, Predicate<object> filter) {
      var machineNameChartItems = new ObservableCollectionEx<ChartItem>(tmp.Where(item => (filter == null || filter(item)) && item != null && (item.State == State.Failed || item.State == State.None || item.State == State.Scheduled || item.State == State.Waiting))
                                                                           .GroupBy(k => k, new GenericComparer<OverviewItemViewModel>((a, b) => a.MachineName.EqualsI(b.MachineName), a => a.CalcHash(a.MachineName)))
                                                                           .OrderByDescending(k => k.Count())
                                                                           .Take(MachineNameTileState == TileViewItemState.Minimized ? 5 : 10)
                                                                           .Select(k => new ChartItem() {Description = k.Key.MachineName, Count = k.Count()}));

      _uiSync.Execute(() => { _machineNameChartItems.ReplaceRange(machineNameChartItems); });
    }

    /// <summary>
    /// Called through _uiSync.Send so that the filter and the row copy are taken on the UI context.
    /// The lock matches the copies taken in OnBlockPatch and OnUnblockPatch.
    /// </summary>
    private void PrepareChartData(out List<OverviewItemViewModel> tmp, out Predicate<object> filter) {
      filter = ItemsSource.Filter == null ? null : new Predicate<object>(ItemsSource.Filter);
      lock (Items) {
        tmp = Items.ToList();
      }
    }

    /// <summary>
    /// Recomputes all four charts on one background task from a single snapshot; with no rows it
    /// does nothing and the charts keep their content.
    /// </summary>
    private void RefreshChartData() {
      if (ItemsSource.TotalItemCount > 0) {
        Task.Factory.StartNew(() => {
          List<OverviewItemViewModel> tmp = null;
          Predicate<object> filter = null;

          _uiSync.Send(new Action(() => { PrepareChartData(out tmp, out filter); }));
          RefreshVendorChartData(tmp, filter);
          RefreshProductChartData(tmp, filter);
          RefreshClientChartData(tmp, filter);

          // Priority groups are built from pairs of criticality and blacklist flag, using only the
          // open-state rows that pass the filter, with no top-N limit.
          var priorityItems = new ObservableCollectionEx<PriorityChartItemViewModel>(tmp.Where(item => (filter == null || filter(item)) && item != null && (item.State == State.Failed || item.State == State.None || item.State == State.Scheduled || item.State == State.Waiting))
                                                                                         .GroupBy(k => k, new GenericComparer<OverviewItemViewModel>((a, b) => a.PatchingOverviewItem.Criticality == b.PatchingOverviewItem.Criticality && a.IsBlacklisted == b.IsBlacklisted, a => a.CalcHash(a.PatchingOverviewItem.Criticality, a.IsBlacklisted)))
                                                                                         .OrderByDescending(k => k.Count())
                                                                                         .Select(k =>
                                                                                                 new PriorityChartItemViewModel(new PriorityChartItem() {Priority = k.Key.PatchingOverviewItem.Criticality, Count = k.Count(), Blacklisted = k.Key.IsBlacklisted})));
          // Non-blacklisted groups come first (false sorts before true), then higher priority
          // values. For example, (High, false), (Low, false), (High, true) stay in that order.
          _uiSync.Execute(() => { _priorityChartItems.ReplaceRange(priorityItems.OrderBy(item => item.Blacklisted).ThenByDescending(item => item.Priority)); });
        });
      }
    }

    /// <summary>
    /// Publishes the new selection count and re-evaluates CanExecute for the three job commands.
    /// </summary>
    private void OnSelectionChanged(object obj) {
      _messenger.Publish(new ItemsEvent(_selectedItems.Count), false);
      AddDetectJobCommand.RaiseCanExecuteChanged();
      AddDeployJobCommand.RaiseCanExecuteChanged();
      AddRollbackJobCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// When disposing, the three chart views are disposed before the base class disposes.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        _machineNameChartItemsSource.Dispose();
        _productChartItemsSource.Dispose();
        _vendorChartItemsSource.Dispose();
        base.Dispose(disposing);
      }
    }
  }
}
