/*
 * Loads the patch signatures for the Windows nodes selected in the client tree, shows them in a
 * paged grid, and builds vendor, product, priority and release-date charts from the loaded rows. A
 * tree selection stores a deep copy of the selection, decides whether a server or root node is
 * active, clears everything and calls OnRefresh. OnRefresh cancels any running load and starts the
 * base class's LoadItemsTask; LoadNewPageTask fetches a page, appends it to SignatureItems and
 * calls RefreshChartData. The charts are computed on a background task from a snapshot of the
 * items and the grid filter, taken through the UI sync context, and the results are pushed back
 * with _uiSync.Execute. Layout choices such as tile states, positions, zoom, chart height and page
 * size are read from and written straight to _settings, and the commands call the admin service
 * and then update the local rows and charts.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.PresentationModels
{
    using Dalnolio.AntiVirus.Business.Admin.Controls;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
    using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Module.Patching.Views;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxpls;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Data;
    using TabPpxpdeployjobconfig = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxdeployjobconfig;
    using ClientTreeItemType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;

    /// <summary>
    /// NonShared makes MEF build a separate instance for each import, so every view gets its own
    /// selection, items and charts.
    /// </summary>
    [Export(typeof(IPatchesViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class PatchesViewModel : PagingGridViewModel<PatchSignatureItemViewModel>, IAttachable, IPatchesViewModel
    {
        #region Members
        /// <summary>
        /// Deep copy of the last tree selection. It stays null until OnClientTreeSelected runs, and
        /// OnRefresh checks for that before loading.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;
        /// <summary>
        /// Rebuilt as a whole by RefreshChartData; each entry is one (Priority, Blacklisted) group
        /// of the filtered rows.
        /// </summary>
        private readonly ObservableCollectionEx<PriorityChartItemViewModel> _priorityChartItems;
        /// <summary>
        /// Backing list for VendorItemsSource. It is only replaced through ReplaceRange, so the
        /// wrapping view can stay the same object.
        /// </summary>
        private readonly ObservableCollectionEx<Database.Infrastructure.ChartItem> _vendorChartItems;
        /// <summary>
        /// Created in the constructor over _vendorChartItems and disposed in Dispose(bool).
        /// </summary>
        private readonly QueryableCollectionView _vendorItemsSource;
        private readonly ObservableCollectionEx<Database.Infrastructure.ChartItem> _productChartItems;
        /// <summary>
        /// Wraps _productChartItems in the same way and is disposed together with the vendor view.
        /// </summary>
        private readonly QueryableCollectionView _productItemsSource;
        /// <summary>
        /// One series per (Priority, Blacklisted) group, each holding per-release-date counts.
        /// </summary>
        private readonly ObservableCollectionEx<ReleaseDateSeries> _releaseDateChartItems;
        /// <summary>
        /// Fixed list of Low, Mid and High, filled once in the constructor and used as the choices
        /// for OnChangeCriticality.
        /// </summary>
        private readonly ObservableCollectionEx<ComboBoxEntry> _priorities;
        /// <summary>
        /// Reused by the ContextMenu getter, which clears and refills it on every read.
        /// </summary>
        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu;
        #endregion

        #region IPatchesViewModel
        /// <summary>
        /// Each command is assigned once in the constructor and never replaced.
        /// </summary>
        public ICommand RefreshCommand { get; private set; }
        public ICommand ShowDetailsCommand { get; private set; }
        public ICommand BlockPatchCommand { get; private set; }
        public ICommand UnblockPatchCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand AddDeployJobCommand { get; private set; }
        public ICommand AddDetectJobCommand { get; private set; }
        public ICommand ChangePriorityCommand { get; private set; }
        public ICommand AbortLoadCommand { get; private set; }
        public ICommand LoadChildrenCommand { get; private set; }

        /// <summary>
        /// True when the current tree node is the root, the local server, their combination, or an
        /// EsaCustomer node. While it is set, LoadNewPageTask loads nothing and the vendor, product
        /// and release charts are not updated.
        /// </summary>
        public bool IsServerOrRoot
        {
            get { return GetValue<bool>("IsServerOrRoot"); }
            set { SetValue("IsServerOrRoot", value); }
        }

        /// <summary>
        /// A missing setting means one star, so the charts share the space. A stored number is read
        /// back as a pixel length.
        /// </summary>
        public GridLength ChartsHeight
        {
            get 
            {
                if (_settings.PatchChartsHeight == null)
                {
                    return new GridLength(1, GridUnitType.Star);
                }
                return new GridLength(_settings.PatchChartsHeight.Value);
            }
            set 
            {
                // The check compares against the getter, so setting the same height again neither
                // writes the setting nor raises the change.
                if (!ChartsHeight.Equals(value))
                {
                    // Only the numeric part of the GridLength is stored and the unit type is
                    // dropped.
                    _settings.PatchChartsHeight = value.Value;
                    NotifyPropertyChanged("ChartsHeight");
                }
            }
        }

        /// <summary>
        /// A missing setting casts to state 0. The state matters for the chart because
        /// RefreshVendorChartData shows 5 vendors when the tile is minimized and 10 otherwise.
        /// </summary>
        public TileViewItemState VendorTileState
        {
            get
            {
                return (TileViewItemState)(_settings.PatchesVendorTileState ?? 0);
            }
            set
            {
                if (value != VendorTileState)
                {
                    // The vendor chart is only rebuilt when the grid holds rows. With no rows
                    // there is nothing to count.
                    if (ItemsSource.TotalItemCount > 0)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            List<PatchSignatureItemViewModel> tmp = null;
                            Predicate<object> filter = null;
                            // The snapshot of the rows and the filter is taken through the UI sync
                            // context. The grouping in RefreshVendorChartData then runs on the
                            // background task.
                            _uiSync.Send(() => PrepareChartData(out tmp, out filter));
                            RefreshVendorChartData(tmp, filter);
                        });
                    }

                    _settings.PatchesVendorTileState = (int)value;
                    NotifyPropertyChanged("VendorTileState");
                }
            }
        }

        /// <summary>
        /// Like VendorTileState, this switches the product chart between a top 5 and a top 10.
        /// </summary>
        public TileViewItemState ProductTileState
        {
            get
            {
                return (TileViewItemState)(_settings.PatchesProductTileState ?? 0);
            }
            set
            {
                if (ProductTileState != value)
                {
                    // The product chart is rebuilt only when the new state differs from the
                    // current VendorTileState and the grid has rows.
                    if ((value != VendorTileState) && (ItemsSource.TotalItemCount > 0))
                    {
                        Task.Factory.StartNew(() =>
                        {
                            List<PatchSignatureItemViewModel> tmp = null;
                            Predicate<object> filter = null;
                            _uiSync.Send(() => PrepareChartData(out tmp, out filter));
                            RefreshProductChartData(tmp, filter);
                        });
                    }

                    _settings.PatchesProductTileState = (int)value;
                    NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<PatchesViewModel>(p => p.ProductTileState));
                }
            }
        }

        /// <summary>
        /// Only stored. The release chart's content does not depend on its tile state, so nothing
        /// is recomputed.
        /// </summary>
        public TileViewItemState ReleaseTileState
        {
            get
            {
                return (TileViewItemState)(_settings.PatchesReleaseTileState ?? 0);
            }
            set
            {
                if (ReleaseTileState != value)
                {
                    _settings.PatchesReleaseTileState = (int)value;
                    NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<PatchesViewModel>(p => p.ReleaseTileState));
                }
            }
        }

        /// <summary>
        /// Only stored, because the priority chart does not depend on its tile state either.
        /// </summary>
        public TileViewItemState PriorityTileState
        {
            get
            {
                return (TileViewItemState)(_settings.PatchesPriorityTileState ?? 0);
            }
            set
            {
                if (PriorityTileState != value)
                {
                    _settings.PatchesPriorityTileState = (int)value;
                    NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<PatchesViewModel>(p => p.PriorityTileState));
                }
            }
        }

        /// <summary>
        /// Tile positions are stored as given, and a change is raised only when the value actually
        /// differs.
        /// </summary>
        public int VendorTilePosition
        {
            get
            {
                return _settings.PatchesVendorTilePosition;
            }
            set
            {
                if (VendorTilePosition != value)
                {
                    _settings.PatchesVendorTilePosition = value;
                    NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<PatchesViewModel>(p => p.VendorTilePosition));
                }
            }
        }

        public int ProductTilePosition
        {
            get
            {
                return _settings.PatchesProductTilePosition;
            }
            set
            {
                if (ProductTilePosition != value)
                {
                    _settings.PatchesProductTilePosition = value;
                    NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<PatchesViewModel>(p => p.ProductTilePosition));
                }
            }
        }

        public int ReleaseTilePosition
        {
            get
            {
                return _settings.PatchesReleaseTilePosition;
            }
            set
            {
                if (ReleaseTilePosition != value)
                {
                    _settings.PatchesReleaseTilePosition = value;
                    NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<PatchesViewModel>(p => p.ReleaseTilePosition));
                }
            }
        }

        public int PriorityTilePosition
        {
            get
            {
                return _settings.PatchesPriorityTilePosition;
            }
            set
            {
                if (PriorityTilePosition != value)
                {
                    _settings.PatchesPriorityTilePosition = value;
                    NotifyPropertyChanged(PropertyNameHelper.GetPropertyName<PatchesViewModel>(p => p.PriorityTilePosition));
                }
            }
        }

        public ObservableCollectionEx<PriorityChartItemViewModel> PriorityChartItems
        {
            get { return _priorityChartItems; }
        }

        public QueryableCollectionView VendorItemsSource
        {
            get { return _vendorItemsSource; }
        }

        public QueryableCollectionView ProductItemsSource
        {
            get { return _productItemsSource; }
        }

        public ObservableCollectionEx<ReleaseDateSeries> ReleaseDateChartItems
        {
            get { return _releaseDateChartItems; }
        }

        /// <summary>
        /// Items source for the priority combo box in each grid row.
        /// </summary>
        public ObservableCollectionEx<ComboBoxEntry> PriorityItems
        {
            get { return _priorities; }
        }

        /// <summary>
        /// True when at least one server of the selected Windows nodes is listed in the service
        /// settings, is in write mode, and is either not the home server or has a valid license.
        /// For example, a selection touching only a home server without a valid license gives
        /// false, and every write command is disabled.
        /// </summary>
        public bool IsWriteMode
        {
            get 
            {
                return _currentTreeItem.SelectedWindowsNodes.ToServerNames().Any(s => _serviceSettings.Server.ContainsKey(s) && _serviceSettings.Server[s].IsWriteMode && (!_serviceSettings.Server[s].IsHomeServer || _serviceSettings.Server[s].IsValidLicense));
            }
        }

        /// <summary>
        /// Set from the server's answer to HasDisabledPatchManagement for the selected nodes.
        /// </summary>
        public bool ShowWarning
        {
            get { return GetValue<bool>("ShowWarning", false); }
            set { SetValue("ShowWarning", value); }
        }

        /// <summary>
        /// Set from HasPendingPatchDownloads in LoadNewPageTask, and cleared for server or root
        /// nodes.
        /// </summary>
        public bool ShowPendingPatchesWarning
        {
            get { return GetValue<bool>("ShowPendingPatchesWarning", false); }
            set { SetValue("ShowPendingPatchesWarning", value); }
        }

        /// <summary>
        /// Looks up the grid settings saved under "Patching.PatchesView" and finds the column whose
        /// UniqueName equals the name PropertyNameHelper derives from the expression. If there are
        /// no settings, no entry for this grid, or no matching column, defaultValue is returned.
        /// </summary>
        public bool IsColumnVisible<T>(System.Linq.Expressions.Expression<Func<T, object>> a, bool defaultValue)
        {
            if (_settings.GridSettings != null && _settings.GridSettings.ContainsKey("Patching.PatchesView"))
            {
                var name = PropertyNameHelper.GetPropertyName<T>(a);
                var column = _settings.GridSettings["Patching.PatchesView"].ColumnSettings.Find(g => g.UniqueName == name);
                if (column != null)
                {
                    return column.IsVisible;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// The visibility flags also go to the server in GetPatchSignaturesParam, both in
        /// LoadNewPageTask and in OnLoadChildren.
        /// </summary>
        public bool ArchitectureVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.ArchitectureString, true);
            }
        }

        public bool LanguageVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.LanguageString, true);
            }
        }

        public bool PlatformVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.PlatformString, true);
            }
        }

        public bool DescriptionVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.Description, true);
            }
        }

        public bool TitleVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.Title, true);
            }
        }

        public bool VendorIDVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.VendorID, true);
            }
        }

        public bool HyperlinkVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.Hyperlink, true);
            }
        }

        public bool PriorityVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.Priority, true);
            }
        }

        public bool ProductVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.Product, true);
            }
        }

        public bool MD5Visible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.MD5, true);
            }
        }

        public bool LicenseUrlVisible
        {
            get
            {
                return IsColumnVisible<PatchSignatureItemViewModel>(p => p.LicenseUrl, true);
            }
        }

        public double HorizontalZoomStart
        {
            get { return _settings.ReleaseChartHorizontalZoomStart ?? 0; }
            set 
            {
                if (HorizontalZoomStart != value)
                {
                    _settings.ReleaseChartHorizontalZoomStart = value;
                    NotifyPropertyChanged("HorizontalZoomStart");
                }
            }
        }

        public double HorizontalZoomEnd
        {
            get { return _settings.ReleaseChartHorizontalZoomEnd ?? 1; }
            set 
            {
                if (HorizontalZoomEnd != value)
                {
                    _settings.ReleaseChartHorizontalZoomEnd = value;
                    NotifyPropertyChanged("HorizontalZoomEnd");
                }
            }
        }

        /// <summary>
        /// The default of 10000 rows is used when no page size has been set.
        /// </summary>
        public override int PageSize
        {
            get { return GetValue<int>("PageSize", 10000); } //special handling. Real paging in gridview but all items in ram!
            set 
            {
                // Only when SetValue reports a change does the page reset to the first one, reload
                // and store the new size.
                if (SetValue("PageSize", value))
                {
                    PageIndex = 1;
                    OnRefresh(null);
                    _settings.PatchesViewPageSize = value;
                }
            }
        }

        /// <summary>
        /// Exposes the base class's item list, which LoadNewPageTask appends to and ClearAction
        /// empties.
        /// </summary>
        public ObservableCollectionEx<PatchSignatureItemViewModel> SignatureItems
        {
            get { return _items; }
        }

        public ObservableCollectionEx<PatchSignatureItemViewModel> SelectedSignatureItems
        {
            get { return _selectedItems; }
        }

        /// <summary>
        /// The menu is rebuilt on every read, so its labels and commands reflect the state at the
        /// time it is opened. The entries built without arguments sit between the groups.
        /// </summary>
        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", ResHelper<Res>.Get("Common.Refresh"), RefreshCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-PatchesView.NewDetectJob", ResHelper<Module.Patching.Resources.Res>.Get("PatchesView.NewDetectJob"), AddDetectJobCommand));
                _contextMenu.Add(new MenuItemModel("Id-PatchesView.NewDeployJob", ResHelper<Module.Patching.Resources.Res>.Get("PatchesView.NewDeployJob"), AddDeployJobCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-PatchesView.Block", ResHelper<Module.Patching.Resources.Res>.Get("PatchesView.Block"), BlockPatchCommand));
                _contextMenu.Add(new MenuItemModel("Id-PatchesView.UnBlock", ResHelper<Module.Patching.Resources.Res>.Get("PatchesView.UnBlock"), UnblockPatchCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-Common.Properties", ResHelper<Res>.Get("Common.Properties"), ShowDetailsCommand));

                return _contextMenu;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// The chart collections and _contextMenu must exist before the PageSize assignment below.
        /// That assignment calls OnRefresh, which with no tree selection yet goes to ClearAction
        /// and clears them.
        /// </summary>
        [ImportingConstructor]
        public PatchesViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IMessenger messenger, IAdminSettings settings, IAdminServiceSettings serviceSettings, IUISyncContext uiSync)
             : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings, true)
        {
            _priorityChartItems = new ObservableCollectionEx<PriorityChartItemViewModel>();
            _vendorChartItems = new ObservableCollectionEx<Database.Infrastructure.ChartItem>();
            _productChartItems = new ObservableCollectionEx<Database.Infrastructure.ChartItem>();
            _releaseDateChartItems = new ObservableCollectionEx<ReleaseDateSeries>();
            // The entries are ordered Low, Mid, High, and each stores its Criticality as the value
            // that OnChangeCriticality casts back.
            _priorities = new ObservableCollectionEx<ComboBoxEntry> { new ComboBoxEntry(Criticality.Low, PriorityToStringConverter.Convert(Criticality.Low)), new ComboBoxEntry(Criticality.Mid, PriorityToStringConverter.Convert(Criticality.Mid)), new ComboBoxEntry(Criticality.High, PriorityToStringConverter.Convert(Criticality.High)) };
            _contextMenu = new ObservableCollectionEx<MenuItemModel>();

            // When a stored page size exists, it goes through the PageSize setter, so it is
            // written back to the settings and an initial refresh runs.
            if (_settings.PatchesViewPageSize != null)
            {
                PageSize = _settings.PatchesViewPageSize.Value;
            }

            _vendorItemsSource = new QueryableCollectionView(_vendorChartItems);
            _productItemsSource = new QueryableCollectionView(_productChartItems);

            RefreshCommand = new DelegateCommand(OnRefresh);
            // Details open only for exactly one selected row.
            ShowDetailsCommand = new DelegateCommand(OnShowDetails, o => SelectedSignatureItems.Count == 1);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            // Block needs write mode and at least one selected row that is not already
            // blacklisted. Unblock below needs at least one row that is blacklisted.
            BlockPatchCommand = new DelegateCommand(OnBlockPatch, o => (SelectedSignatureItems.Count >= 1) && IsWriteMode && SelectedSignatureItems.Any(item => !item.PatchSignatureItem.Blacklisted));
            UnblockPatchCommand = new DelegateCommand(OnUnblockPatch, o => (SelectedSignatureItems.Count >= 1) && IsWriteMode && SelectedSignatureItems.Any(item => item.PatchSignatureItem.Blacklisted));
            LoadChildrenCommand = new DelegateCommand(OnLoadChildren);
            AddDeployJobCommand = new DelegateCommand(OnAddDeployJob, o => SelectedSignatureItems.Any() && IsWriteMode);
            AddDetectJobCommand = new DelegateCommand(OnAddDetectJob, o => SelectedSignatureItems.Any() && IsWriteMode);
            // Changing priority only needs write mode. OnChangeCriticality itself picks which rows
            // to change.
            ChangePriorityCommand = new DelegateCommand(OnChangeCriticality, o => IsWriteMode);
            // Abort cancels the task whose id is stored, clears the id and the loading flag. It is
            // enabled only while a task id is set.
            AbortLoadCommand = new DelegateCommand(o  =>
            {
                _adminService.Cancel(_taskId);
                _taskId = Guid.Empty;
                IsLoading = false;
            },
                                                    o => _taskId != Guid.Empty);

            // The view is created last, once all commands and collections exist, and binds to this
            // instance.
            View = new PatchesView { DataContext = this };
        }

        /// <summary>
        /// Lazily loads the superseded patches of a row. Nothing is requested when the row has no
        /// details or when its Children already holds entries, so each row is fetched only once.
        /// </summary>
        private void OnLoadChildren(object obj)
        {
            var item = obj as PatchSignatureItemViewModel;
            if (item != null && item.HasDetails)
            {
                if (item.Children == null || !item.Children.Any())
                {
                    IsBusy = true;

                    _adminService.InvokeAsync<ItemPair<IDParam, GetPatchSignaturesParam>, List<PatchSignature>>(f => f.BeginGetSupersededPatches, f => f.EndGetSupersededPatches,
                        new ItemPair<IDParam, GetPatchSignaturesParam>(item.IDParam, new GetPatchSignaturesParam { TitleVisible = TitleVisible, DescriptionVisible = DescriptionVisible, HyperlinkVisible = HyperlinkVisible, LanguageVisible = LanguageVisible, LicenseUrlVisible = LicenseUrlVisible, MD5Visible = MD5Visible, ArchitectureVisible = ArchitectureVisible, PlatformVisible = PlatformVisible }), 
                        a =>
                        {
                            // An empty or null answer leaves the children untouched, but the busy
                            // flag is still cleared below.
                            if (a != null && a.Any())
                            {
                                item.Children.ReplaceRange(a.Select(item2 => new PatchSignatureItemViewModel(item2)));
                            }
                            IsBusy = false;
                        });
                }
            }
        }
        #endregion

        #region Observer
        /// <summary>
        /// The charts follow the grid filter, because PrepareChartData reads ItemsSource.Filter.
        /// The charts are rebuilt before the base handling runs.
        /// </summary>
        protected override void FilterDescriptors_ItemChanged(object sender, ItemChangedEventArgs<IFilterDescriptor> e)
        {
            RefreshChartData();
            base.FilterDescriptors_ItemChanged(sender, e);
        }

        /// <summary>
        /// Any change to the grid's items triggers a full chart rebuild before the base handling
        /// runs.
        /// </summary>
        protected override void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RefreshChartData();
            base.CollectionChanged(sender, e);
        }
        #endregion

        #region IAttachable

        /// <summary>
        /// The base detach runs first, and then Dispose releases the two chart views.
        /// </summary>
        public override void Dettach()
        {
            base.Dettach();
            Dispose();
        }
        #endregion

        #region IClientTreeObserver
        public override void OnClientTreeSelected(ClientTreeSelectedEvent ev)
        {
            // A deep copy keeps later changes to the event's object from altering the stored
            // selection.
            _currentTreeItem = ev.Param.DeepClone();
            // These are exact equality checks, so only the combined Root|LocalServer value, the
            // single Root, EsaCustomer and LocalServer values count. Any other flag combination is
            // treated as a normal group.
            IsServerOrRoot = _currentTreeItem.Current.Type == (ClientTreeItemType.Root | ClientTreeItemType.LocalServer) ||
                             _currentTreeItem.Current.Type == ClientTreeItemType.Root ||
                             _currentTreeItem.Current.Type == ClientTreeItemType.EsaCustomer ||
                             _currentTreeItem.Current.Type == ClientTreeItemType.LocalServer;

            // Old rows and charts are cleared before the new load, so nothing from the previous
            // node is left on screen.
            ClearAction();
            if (IsServerOrRoot)
            {
                ShowPendingPatchesWarning = false;
            }

            // Each new selection starts at page 1 before reloading.
            PageIndex = 1;
            OnRefresh(null);

            // Runs in parallel with the load and only sets ShowWarning when the answer arrives.
            _adminService.InvokeAsync<IDsParam, bool>(s => s.BeginHasDisabledPatchManagement, s => s.EndHasDisabledPatchManagement, _currentTreeItem.SelectedWindowsNodes.ToIDsParam(), r => ShowWarning = r);

            // IsWriteMode depends on _currentTreeItem, so bound controls are told to read it
            // again.
            NotifyPropertyChanged("IsWriteMode");
        }

        /// <summary>
        /// Empties the items and all four chart lists. The selection list is not touched.
        /// </summary>
        private void ClearAction()
        {
            _items.Clear();
            _priorityChartItems.Clear();
            _vendorChartItems.Clear();
            _productChartItems.Clear();
            _releaseDateChartItems.Clear();
        }

        /// <summary>
        /// Groups the filtered snapshot by VendorID, sorts the groups by size from largest to
        /// smallest, and keeps the top 5 if the tile is minimized, otherwise the top 10. For
        /// example, with 12 vendors and a minimized tile, the 5 largest groups are shown. A null
        /// filter counts every row.
        /// </summary>
        private void RefreshVendorChartData(List<PatchSignatureItemViewModel> tmp, Predicate<object> filter)
        {
            var vendorItems = new ObservableCollectionEx<Database.Infrastructure.ChartItem>(
                    tmp.Where(item => filter == null || filter(item))
                    .GroupBy(k => k.VendorID)
                    .OrderByDescending(k => k.Count())
                    .Take(VendorTileState == TileViewItemState.Minimized ? 5 : 10)
                    .Select(k => new Database.Infrastructure.ChartItem { Description = k.Key, Count = k.Count() }));
            // IsServerOrRoot is checked again on the UI thread because the selection may have
            // changed while the counts were computed.
            _uiSync.Execute(() =>
            {
                if (!IsServerOrRoot)
                {
                    _vendorChartItems.ReplaceRange(vendorItems);
                }
            });
        }

        /// <summary>
        /// Splits each row's comma-separated Product string and merges names. Anything containing
        /// "windows server" or "datacenter edition" becomes "Windows Server", other names
        /// containing "windows" become "Windows", and the rest stay as they are. Distinct per row
        /// means a patch counts at most once for each merged name. For example, "Windows 10,Windows
        /// 11,Office" adds one to Windows and one to Office.
        /// </summary>
        private void RefreshProductChartData(List<PatchSignatureItemViewModel> tmp, Predicate<object> filter)
        {
            var tmpProducts = tmp
                .Where(item => filter == null || filter(item))
                .SelectMany(k => k.Product.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(item => item.Contains("windows server", StringComparison.OrdinalIgnoreCase) || item.Contains("datacenter edition", StringComparison.OrdinalIgnoreCase) ? "Windows Server" : item.Contains("windows", StringComparison.OrdinalIgnoreCase) ? "Windows" : item).Distinct())
                .ToList();
            // The merged names are then counted and cut to the top 5 or top 10 in the same way as
            // the vendor chart.
            var productItems = new ObservableCollectionEx<Database.Infrastructure.ChartItem>(
                tmpProducts
                .GroupBy(k => k)
                .OrderByDescending(k => k.Count())
                .Take(ProductTileState == TileViewItemState.Minimized ? 5 : 10)
                .Select(k => new Database.Infrastructure.ChartItem { Description = k.Key, Count = k.Count() })
                );
            _uiSync.Execute(() =>
            {
                if (!IsServerOrRoot)
                {
                    _productChartItems.ReplaceRange(productItems);
                }
            });
        }

        /// <summary>
        /// Must be called through the UI sync context. It reads the grid's filter predicate and
        /// copies _items under a lock, so the background chart code works on a stable list.
        /// </summary>
        private void PrepareChartData(out List<PatchSignatureItemViewModel> tmp, out Predicate<object> filter)
        {
            filter = (Predicate<object>)ItemsSource.Filter;
            lock (_items)
            {
                tmp = _items.ToList();
            }
        }

        /// <summary>
        /// For a server or root node with rows present, everything is cleared and the pending
        /// warning is hidden. The background rebuild below still runs when the grid reports rows.
        /// </summary>
        private void RefreshChartData()
        {
            if (SignatureItems.Any() && IsServerOrRoot)
            {
                ClearAction();
                ShowPendingPatchesWarning = false;
            }

            if (ItemsSource.TotalItemCount > 0)
            {
                Task.Factory.StartNew(() =>
                {
                    Predicate<object> filter = null;
                    List<PatchSignatureItemViewModel> tmp = null;
                    _uiSync.Send(() => PrepareChartData(out tmp, out filter));
                    RefreshProductChartData(tmp, filter);
                    RefreshVendorChartData(tmp, filter);

                    // Groups rows by the pair (Priority, Blacklisted) through GenericComparer,
                    // whose hash comes from CalcHash of the same two values. Groups are ordered by
                    // size, then by higher priority, then with non-blacklisted groups before
                    // blacklisted ones.
                    var priorityItems = new ObservableCollectionEx<PriorityChartItemViewModel>(
                        tmp
                        .Where(item => filter == null || filter(item))
                        .GroupBy(k => k, new GenericComparer<PatchSignatureItemViewModel>((a, b) => (a.Priority == b.Priority) && (a.Blacklisted == b.Blacklisted), a => a.CalcHash(a.Priority, a.Blacklisted)))
                        .OrderByDescending(k => k.Count())
                        .ThenByDescending(k => k.Key.Priority)
                        .ThenBy(k => k.Key.Blacklisted)
                        .Select(k => new PriorityChartItemViewModel(new PriorityChartItem { Priority = k.Key.Priority, Count = k.Count(), Blacklisted = k.Key.Blacklisted })));
                    _uiSync.Execute(() => PriorityChartItems.ReplaceRange(priorityItems));
                    // Uses the same grouping as the priority chart. Inside each group, rows are
                    // counted per ReleaseDate to form one series.
                    var releaseChartItems = tmp
                        .Where(item => filter == null || filter(item))
                        .GroupBy(k => k, new GenericComparer<PatchSignatureItemViewModel>((a, b) => (a.Priority == b.Priority) && (a.Blacklisted == b.Blacklisted), a => a.CalcHash(a.Priority, a.Blacklisted)))
                        .Select(item =>
                            new ReleaseDateSeries
                            {
                                Blacklisted = item.Key.Blacklisted, 
                                Priority = item.Key.Priority,
                                Data = new ObservableCollection<DateChartItem>(item.GroupBy(k => k.ReleaseDate).Select(k =>new DateChartItem { Count = k.Count(), Date = k.Key }))
                            });
                    _uiSync.Execute(() =>
                        {
                            if (!IsServerOrRoot)
                            {
                                // Series are shown by descending priority, with non-blacklisted
                                // first. The view receives the number of distinct dates across all
                                // series. For example, series with dates {A, B} and {B, C} give 3.
                                ReleaseDateChartItems.ReplaceRange(releaseChartItems.OrderByDescending(item => item.Priority).ThenBy(item => item.Blacklisted));
                                (View as PatchesView)?.UpdateChartInterval(ReleaseDateChartItems.SelectMany(s => s.Data.Select(item => item.Date)).Distinct().Count());
                            }
                        });
                });
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Any running load is cancelled first, so two loads never fill the list at the same time.
        /// </summary>
        protected override void OnRefresh(object o)
        {
            if (_taskId != Guid.Empty)
            {
                _adminService.Cancel(_taskId);
                _taskId = Guid.Empty;
            }
            // Loading happens only with at least one selected Windows node and no TenantId on the
            // current node. Every other case clears the data and ends the loading state.
            if ((_currentTreeItem != null) && _currentTreeItem.SelectedWindowsNodes.Any())
            {
                if (!_currentTreeItem.Current.TenantId.HasValue)
                {
                    IsBusy = true;
                    // Passing _taskId by ref lets the service record the running task, and the
                    // callback clears the id and the busy flag when it ends.
                    _adminService.InvokeAsync(LoadItemsTask(), ref _taskId, () =>
                    {
                        IsBusy = false;
                        _taskId = Guid.Empty;
                    });
                    return;
                }
            }
            ClearAction();
            IsLoading = false;
        }

        /// <summary>
        /// Called from a row's priority combo box. The row comes as the command argument and the
        /// combo box change as the event args.
        /// </summary>
        private void OnChangeCriticality(object obj)
        {
            var args = obj as MapEventArgs;
            if (args != null)
            {
                var e = args.EventArgs as SelectionChangedEventArgs;
                var item = args.CommandArgument as PatchSignatureItemViewModel;
                var itemsToChange = new List<PatchSignatureItemViewModel> { item };
                // If the edited row is part of the selection, the whole selection gets the new
                // priority. Otherwise only that row changes.
                if (SelectedSignatureItems.Any() && SelectedSignatureItems.Contains(item))
                {
                    itemsToChange.AddRange(SelectedSignatureItems);
                }
                // A real change needs both an added and a removed entry. A first selection with
                // nothing removed sends no request.
                if ((e != null) && (e.AddedItems.Count > 0) && (e.RemovedItems.Count > 0))
                {
                    // The new priority is the Value of the first added ComboBoxEntry, cast back to
                    // Criticality.
                    var prio = (Criticality)((ComboBoxEntry)e.AddedItems[0]).Value;
                    IsBusy = true;
                    _adminService.InvokeAsync(f => f.BeginSetPatchPriority, f => f.EndSetPatchPriority,
                        new SetPatchPriorityParam { IDsParam = new IDsParam(itemsToChange.Select(vm => vm.IDParam)), Priority = prio }, () =>
                        {
                            // Local rows are updated only after the server call completes, and
                            // then the charts are rebuilt.
                            foreach (var vm in itemsToChange)
                            {
                                vm.Priority = prio;
                            }
                            RefreshChartData();
                            IsBusy = false;
                        });
                }
            }
        }


        /// <summary>
        /// Sends the ids of all selected rows with Blacklist true. When the call completes it marks
        /// the rows that are selected at that moment and rebuilds the charts.
        /// </summary>
        private void OnBlockPatch(object obj)
        {
            _adminService.InvokeAsync(f => f.BeginBlacklistPatches, f => f.EndBlacklistPatches, new BlacklistPatchParam { IDs = new IDsParam(SelectedSignatureItems.Select(s => s.IDParam)), Blacklist = true }, () =>
            {
                foreach (var item in SelectedSignatureItems)
                {
                    item.Blacklisted = true;
                }
                RefreshChartData();
            });
        }

        /// <summary>
        /// Same request with Blacklist false, followed by the matching local update.
        /// </summary>
        private void OnUnblockPatch(object obj)
        {
            _adminService.InvokeAsync(f => f.BeginBlacklistPatches, f => f.EndBlacklistPatches, new BlacklistPatchParam { IDs = new IDsParam(SelectedSignatureItems.Select(s => s.IDParam)), Blacklist = false }, () =>
            {
                foreach (var item in SelectedSignatureItems)
                {
                    item.Blacklisted = false;
                }
                RefreshChartData();
            });
        }

        /// <summary>
        /// Opens the deploy-job dialog. It is set up with an empty name, the Now option, the
        /// selected tree nodes and the selected patch ids.
        /// </summary>
        private void OnAddDeployJob(object obj)
        {
            _uiVisualizer.ShowDialogModel<IDeployJobDialogViewModel>(this, new DialogOptions
            {
                AllowResize = true,
                Title = ResHelper<Module.Patching.Resources.Res>.Get("PatchesView.Deploy"),
                Init = o2 =>
                {
                    var dialog = o2 as IDeployJobDialogViewModel;
                    if (dialog != null)
                    {
                        dialog.Init(string.Empty, false, TabPpxpdeployjobconfig.Option.Now, 0, string.Empty, DateTime.Now, true, _currentTreeItem.SelectedWindowsNodes.ToIDsParam(), SelectedSignatureItems.Select(item => item.IDParam));
                    }
                },
                Click = (o2, b) =>
                {
                    // Every path returns true. A non-commit button returns before any request is
                    // made.
                    if (!b.IsCommit())
                    {
                        return true;
                    }

                    var vm = o2 as DeployJobDialogViewModel;
                    // The job is added only when the dialog is a DeployJobDialogViewModel and
                    // reports itself valid. The grid is reloaded once the job has been added.
                    if ((vm != null) && vm.IsValid())
                    {
                        IsBusy = true;
                        _adminService.InvokeAsync(f => f.BeginAddNewDeployJobs, f => f.EndAddNewDeployJobs, new List<AddDeployJobsParam> { new AddDeployJobsParam { DateTime = vm.SelectedDateTime, JobName = vm.Name, Option = vm.Option, OptionMinutes = vm.OptionMinutes, NetgroupIds = vm.SelectedNetgroupIds, PlsIDs = SelectedSignatureItems.Select(sig => sig.ID).ToList(), ApplyForGroup = false } }, ref _taskId, () =>
                        {
                            IsBusy = false;
                            OnRefresh(null);
                        });
                    }
                    return true;
                },
            });
        }

        /// <summary>
        /// Opens the detect-job dialog with a patching job set to run now. The patch ids come from
        /// IDParam.ID cast to int.
        /// </summary>
        private void OnAddDetectJob(object obj)
        {
            _uiVisualizer.ShowDialogModel<IDetectJobDialogViewModel>(this, new DialogOptions
            {
                AllowResize = true,
                Title = ResHelper<Res>.Get("DetectJobDialog.Title"),
                Init = o2 =>
                {
                    var dialog = o2 as IDetectJobDialogViewModel;
                    if (dialog != null)
                    {
                        dialog.Init(string.Empty, false, IsWriteMode, new DetectConfigJobViewModel(new Database.Infrastructure.DetectJobConfigItem { DateTime = DateTime.Now, Interval = IntervalMode.Now, Type = DetectJobType.Patching, PatchSignatureIDs = SelectedSignatureItems.Select(item => (int)item.IDParam.ID).ToList() }), _currentTreeItem.SelectedWindowsNodes.ToIDsParam(), SelectedSignatureItems.Select(item => item.IDParam));
                    }
                },
                Click = (o2, b) =>
                {
                    if (!b.IsCommit())
                    {
                        return true;
                    }

                    var vm = o2 as DetectJobDialogViewModel;
                    if ((vm != null) && vm.IsValid())
                    {
                        IsBusy = true;
                        // The dialog's job and chosen netgroups are handed to AddDetectJobTask.
                        // The task runs under _taskId, so Abort and OnRefresh can cancel it.
                        _adminService.InvokeAsync(AddDetectJobTask(vm.Job, vm.SelectedNetgroupIDs), ref _taskId, () => IsBusy = false);
                    }
                    return true;
                },
            });
        }

        /// <summary>
        /// Yields the steps in order: add the detect job for the selected signatures, set busy, run
        /// every step of LoadItemsTask to reload the grid, then clear busy.
        /// </summary>
        private IEnumerable<Task> AddDetectJobTask(DetectConfigJobViewModel m, IDsParam netgroupIDs)
        {
            yield return _adminService.InvokeAsync(f => f.BeginAddNewDetectJobs, f => f.EndAddNewDetectJobs, new List<AddDetectJobsParam> { new AddDetectJobsParam { NetgroupIDs = netgroupIDs, GroupID = null, JobParams = new DetectJobParams { AutoDeploy = m.AutoDeploy, DateTime = m.DateTime, Days = m.Days, Interval = m.Interval, JobName = m.Name, MatchMask = DetectJobConfigItemMatchMask.None, SignatureIDs = SelectedSignatureItems.Select(item => item.ID).ToList(), Type = DetectJobType.Patching, PatchesOnly = false } } });

            yield return _uiSync.Execute(() => IsBusy = true);
            foreach (var item in LoadItemsTask())
            {
                yield return item;
            }
            yield return _uiSync.Execute(() => IsBusy = false);
        }

        /// <summary>
        /// Yields nothing for a server or root node, so no rows are requested there.
        /// </summary>
        protected override IEnumerable<Task> LoadNewPageTask()
        {
            GetPatchSignaturesResult result = null;
            if(IsServerOrRoot)
                yield break;

            // With AutoLoadGrids, each call asks for the next page by incrementing _lastPageIndex
            // and sends no page size. Otherwise it asks for the current PageIndex with PageSize.
            // Deprecated signatures are excluded.
            yield return _adminService.InvokeAsync<NetgroupPagingContainer<GetPatchSignaturesParam>, GetPatchSignaturesResult>(f => f.BeginGetPatchSignatures, f => f.EndGetPatchSignatures, new NetgroupPagingContainer<GetPatchSignaturesParam> { Payload = new GetPatchSignaturesParam { TitleVisible = TitleVisible, DescriptionVisible = DescriptionVisible, HyperlinkVisible = HyperlinkVisible, LanguageVisible = LanguageVisible, LicenseUrlVisible = LicenseUrlVisible, MD5Visible = MD5Visible, ArchitectureVisible = ArchitectureVisible, PlatformVisible = PlatformVisible, ExcludeDeprecated = true }, PageIndex = AutoLoadGrids ? ++_lastPageIndex : PageIndex, PageSize = AutoLoadGrids ? null : (int?)PageSize, NetgroupIDs = _currentTreeItem.SelectedWindowsNodes.ToIDsParam() }, r => { result = r; });

            yield return _uiSync.Execute(() =>
                {
                    if ((result != null) && (result.Signatures != null))
                    {
                        ShowPendingPatchesWarning = !IsServerOrRoot && result.HasPendingPatchDownloads;
                        // The page count is computed for manual paging, or once on the first
                        // automatic page. It is total divided by PageSize, rounded up and at least
                        // 1. For example, 25001 rows at 10000 gives 3, and 0 rows gives 1.
                        if (!AutoLoadGrids || (_lastPageIndex == 1))
                        {
                            PageCount = Math.Max(1, (int)Math.Ceiling((double)result.TotalCount / PageSize));
                        }
                        if (result.Signatures.Any())
                        {
                            // Rows are appended here and not cleared, so callers that need a fresh
                            // list rely on ClearAction running before.
                            SignatureItems.AddRange(result.Signatures.Select(sig => new PatchSignatureItemViewModel(sig)));
                            RefreshChartData();
                        }
                    }
                });
        }

        /// <summary>
        /// Fetches the selected signatures again from the server and opens the details dialog only
        /// when exactly one comes back. The dialog title is that signature's title.
        /// </summary>
        private void OnShowDetails(object obj)
        {
            _adminService.InvokeAsync<IDsParam, List<PatchSignature>>(s => s.BeginGetPatchSignaturesByIDs, s => s.EndGetPatchSignaturesByIDs, new IDsParam(SelectedSignatureItems.Select(item => item.IDParam)), a =>
            {
                if ((a != null) && (a.Count == 1))
                {
                    _uiVisualizer.ShowDialogModel<IPatchDetailsDialogViewModel>(this, new DialogOptions
                    {
                        Title = a.First().Title,
                        Init = o => (o as PatchDetailsDialogViewModel)?.Update(new PatchSignatureItemViewModel(a.First())),
                        Buttons = new DialogButton[1]
                    });
                }
            });
        }

        /// <summary>
        /// Only the details command is re-evaluated here. The item count of the selection is
        /// published for other listeners.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            ShowDetailsCommand.RaiseCanExecuteChanged();
            _messenger.Publish(new ItemsEvent(_selectedItems.Count, null));
        }
        #endregion

        #region Helper
        /// <summary>
        /// With disposing true, the two chart views are disposed before the base. With disposing
        /// false, nothing runs, not even the base implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _productItemsSource.Dispose();
                _vendorItemsSource.Dispose();
                base.Dispose(true); //Important!!!
            }
        }
        #endregion
    }
}
