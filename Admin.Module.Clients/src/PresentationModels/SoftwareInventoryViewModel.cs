/*
 * Shows a paged grid of software inventory entries for the clients chosen in the client tree. A
 * tree selection event or a refresh first cancels any load still running, then starts
 * LoadItemsTask through the admin service. LoadNewPageTask fetches one page for the selected
 * Windows/Linux/Mac nodes, then on the UI sync context refreshes the tenants, page count and rows.
 * Each row gets its tenant name from the current tenant list, and rows with details load their
 * updates on demand in ExpandItem. Grid selection is mirrored into a collection that the print
 * command hands to the print dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    /// <summary>
    /// NonShared gives every importer its own instance, so each holds its own grid, selection and
    /// running task.
    /// </summary>
    [Export(typeof(ISoftwareInventoryViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SoftwareInventoryViewModel : PagingGridViewModel<SoftwareInventoryItemViewModel>, IAttachable, ISoftwareInventoryViewModel
    {
        /// <summary>
        /// Holds a deep clone of the last tree selection, so the event's own parameter object is
        /// not kept.
        /// </summary>
        private Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events.ClientTreeSelectEventParam _currentTreeSelectEventParam;
        private RadGridView _gridView;
        public ClientTreeSelectEventParam CurrentTreeItem
        {
            get { return _currentTreeSelectEventParam; }
            private set
            {
                _currentTreeSelectEventParam = value;
                NotifyPropertyChanged("CurrentTreeItem");
            }
        }
        public ICommand RefreshCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand ExpandCommand { get; private set; }
        public ICommand SelectAllCommand { get; private set; }
        public ICommand PrintCommand { get; private set; }

        /// <summary>
        /// True when at least one selected server is known to the service settings and is in write
        /// mode, and is either not a home server or holds a valid license. For example, a home
        /// server in write mode without a valid license does not count.
        /// </summary>
        public bool IsWriteMode
        {
            get
            {
                return CurrentTreeItem.ServerNames.Any(s => _serviceSettings.Server.ContainsKey(s) && _serviceSettings.Server[s].IsWriteMode && (!_serviceSettings.Server[s].IsHomeServer || _serviceSettings.Server[s].IsValidLicense));
            }
        }

        /// <summary>
        /// Defaults to 1000. A real change jumps back to page 1, reloads and stores the size in
        /// settings. The constructor's assignment runs before any tree item is set, so that reload
        /// only clears the items.
        /// </summary>
        public override int PageSize
        {
            get { return GetValue("PageSize", 1000); }
            set
            {
                if (SetValue("PageSize", value))
                {
                    PageIndex = 1;
                    OnRefresh(null);
                    _settings.ClientsSoftwareInventoryPageSize = value;
                }
            }
        }
        /// <summary>
        /// Rebuilt on every read, reusing one collection. The parameterless item sits between
        /// Refresh and the selection entries, and Copy uses the grid's own copy command.
        /// </summary>
        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Refresh"), RefreshCommand));
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-Common.SelectAll", ResHelper<Resources.Res>.Get("Common.mnuItemSelectAll"), SelectAllCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.CopyToClipboard", ResHelper<Resources.Res>.Get("Common.mnuItemCopyToClipboard"), RadGridViewCommands.Copy));
                _contextMenu.Add(new MenuItemModel("Id-Common.Print", ResHelper<Controls.Resources.Res>.Get("Common.Print"), PrintCommand));
                return _contextMenu;
            }
        }
        public ObservableCollectionEx<TenantItem> TenantItems
        {
            get { return _tenantItems; }
        }
        public ObservableCollectionEx<SoftwareInventoryItemViewModel> SelectedSoftwareInventoryItems
        {
            get { return _selectedItems; }
        }
        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu;
        private readonly ObservableCollectionEx<TenantItem> _tenantItems;
        /// <summary>
        /// Sets the page size from settings before the commands exist, then creates the view and
        /// binds it to this instance.
        /// </summary>
        [ImportingConstructor]
        public SoftwareInventoryViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IMessenger messenger, IAdminSettings settings, IAdminServiceSettings serviceSettings, IUISyncContext uiSync)
            : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings, false)
		{
            _contextMenu = new ObservableCollectionEx<MenuItemModel>();
            _tenantItems = new ObservableCollectionEx<TenantItem>();
            if (_settings.ClientsSoftwareInventoryPageSize.HasValue)
            {
                PageSize = _settings.ClientsSoftwareInventoryPageSize.Value;
            }
            RefreshCommand = new DelegateCommand(OnRefresh);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            ExpandCommand = new DelegateCommand(ExpandItem);
            SelectAllCommand = new DelegateCommand(OnSelectAll);
            PrintCommand = new DelegateCommand(OnPrint);
            View = new SoftwareInventoryView();
			View.DataContext = this;
		}

        /// <summary>
        /// Only rows with details query the service, using the row's IDParam. The callback replaces
        /// the row's Updates with new view models whose tenant names come from TenantItems as they
        /// stand when the reply arrives.
        /// </summary>
        public void ExpandItem(object obj)
        {
            var si = obj as SoftwareInventoryItemViewModel;
            if (si != null && si.HasDetails)
            {
                _adminService.InvokeAsync<IDParam, GetSoftwareInventoryUpdatesResult>(b => b.BeginGetSoftwareInventoryUpdates, e => e.EndGetSoftwareInventoryUpdates, si.SoftwareInventoryItem.IDParam, new Action<GetSoftwareInventoryUpdatesResult>(r =>
                {
                    si.Updates.ReplaceRange(r.Updates.Select(item =>
                    {
                        var tenantNameConverter = new Controls.Converters.TenantNameConverter();
                        return new SoftwareInventoryItemViewModel(item, _settings)
                        {
                            TenantName = tenantNameConverter.GetNameFromTenants(item.TenantId, TenantItems)
                        };
                    }));
                }));
            }
        }

		/// <summary>
		/// The software inventory menu is announced before the base attach runs.
		/// </summary>
		public override void Attach()
		{
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.SoftwareInventory));

			base.Attach();
		}

	    public override void OnClientTreeSelected(ClientTreeSelectedEvent e)
		{
			// A load still running is cancelled and its id cleared, so _taskId only ever names the
			// newest load.
			if (_taskId != Guid.Empty)
			{
				_adminService.Cancel(_taskId);
				_taskId = Guid.Empty;
			}
            // IsWriteMode depends on this value, which is why it is notified at the end.
            CurrentTreeItem = e.Param.DeepClone();
            // This checks SelectedClientTreeItems, while OnRefresh checks
            // SelectedWindowsLinuxMacNodes. With nothing selected, the grid is emptied and
            // IsLoading is reset.
            if (CurrentTreeItem != null && CurrentTreeItem.SelectedClientTreeItems.Any())
            {
                IsBusy = true;
                // InvokeAsync writes the new task id into _taskId. The completion callback clears
                // IsBusy and the id.
                _adminService.InvokeAsync(LoadItemsTask(), ref _taskId, () =>
                {
                    IsBusy = false;
                    _taskId = Guid.Empty;
                });
            }
            else
            {
                _items.Clear();
				IsLoading = false;
			}
            NotifyPropertyChanged("IsWriteMode");
		}

		/// <summary>
		/// Called by RefreshCommand and by the PageSize setter. With no tree item, or no
		/// Windows/Linux/Mac nodes, the items are cleared; IsLoading is left as it is here.
		/// </summary>
		protected override void OnRefresh(object o)
		{
			if (_taskId != Guid.Empty)
			{
				_adminService.Cancel(_taskId);
				_taskId = Guid.Empty;
			}
			if (CurrentTreeItem != null && CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any())
			{
                IsBusy = true;
                _adminService.InvokeAsync(LoadItemsTask(), ref _taskId, () =>
				{
					IsBusy = false;
					_taskId = Guid.Empty;
				});
			}
			else
				_items.Clear();
		}
        /// <summary>
        /// Two steps run in order: the service call stores its reply in result, then the UI step
        /// reads it. If no reply was stored, only the tenants are refreshed.
        /// </summary>
        protected override IEnumerable<Task> LoadNewPageTask()
        {
            PagedDataResult<SoftwareInventoryItem> result = null;
            // In auto-load mode each call asks for the next page (_lastPageIndex is increased
            // first) and sends no page size. Otherwise it sends the current PageIndex and
            // PageSize.
            yield return _adminService.InvokeAsync<GetSoftwareInventoryParam, PagedDataResult<SoftwareInventoryItem>>(b => b.BeginGetSoftwareInventory, e => e.EndGetSoftwareInventory, new GetSoftwareInventoryParam
            {
                NetgroupIDs = CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam(),
                PageIndex = AutoLoadGrids ? ++_lastPageIndex : PageIndex,
                PageSize = AutoLoadGrids ? (int?)null : PageSize,
                Filter = Filter.None
            }, r => result = r);
            yield return _uiSync.Execute(() =>
            {
                // Tenants are replaced before rows are built, so names resolve against this load's
                // tenant list.
                _tenantItems.ReplaceRange(CurrentTreeItem.ReadTenants());
                if (result != null)
                {
                    // In auto-load mode the page count is set only from the first page. For
                    // example, TotalCount 2500 with PageSize 1000 gives ceil(2.5) = 3 pages, and
                    // TotalCount 0 gives 0, raised to 1.
                    if (AutoLoadGrids == false || _lastPageIndex == 1)
                    {
                        PageCount = Math.Max(1, (int)Math.Ceiling((double)result.TotalCount / PageSize));
                    }

                    if (result.PayLoad != null && result.PayLoad.Any())
                    {
                        // Rows are appended to the existing items, not swapped in.
                        _items.AddRange(result.PayLoad.Select(sig =>
                        {
                            var tenantNameConverter = new Controls.Converters.TenantNameConverter();
                            return new SoftwareInventoryItemViewModel(sig, _settings)
                            {
                                TenantName = tenantNameConverter.GetNameFromTenants(sig.TenantId, TenantItems)
                            };
                        }));
                    }
                }
            });
        }
		/// <summary>
		/// Removed rows go first, then added ones. The selection count is published even when the
		/// argument is not a MapSelectorEventArgs.
		/// </summary>
		void OnSelectionChanged(object obj)
		{
            var e = obj as MapSelectorEventArgs;
			if (e != null)
			{
                _selectedItems.RemoveRange(e.RemovedItems.Cast<SoftwareInventoryItemViewModel>());
                _selectedItems.AddRange(e.AddedItems.Cast<SoftwareInventoryItemViewModel>());
			}
			_messenger.Publish(new ItemsEvent(_selectedItems.Count, null));
		}
        /// <summary>
        /// Gives the view model the grid it needs for select-all.
        /// </summary>
        public void SetGridView(RadGridView lv)
        {
            _gridView = lv;
        }
        private void OnSelectAll(object obj)
        {
            // Does nothing until SetGridView has supplied a grid.
            _gridView?.SelectAll();
        }
        private void OnPrint(object obj)
        {
            // Init gives the dialog the underlying entries of the selected rows and of all loaded
            // rows. Click returns true for Cancel without printing. Preview and OK both call
            // Print, passing true only for Preview.
            _uiVisualizer.ShowDialogModel<IPrintClientsSoftwareDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Resources.Res>.Get("PrintClientsSoftwareDialog.ClientsSoftwareTitlePreview"),
                Buttons = new[] { DialogButton.Preview, DialogButton.OK, DialogButton.Cancel },
                Init = o => (o as PrintClientsSoftwareDialogViewModel)?.Update(_selectedItems.Select(i => i.SoftwareInventoryItem).ToList(), _items.Select(i => i.SoftwareInventoryItem).ToList()),
                Click = (o, b) => b == DialogButton.Cancel || ((PrintClientsSoftwareDialogViewModel)o).Print(b == DialogButton.Preview)
            });
        }
    }
}
