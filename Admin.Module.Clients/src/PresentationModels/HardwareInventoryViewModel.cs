/*
 * Shows the hardware inventory of the clients picked in the client tree as a paged grid, and
 * offers refresh, select-all, copy and print actions on it. A tree selection stores a deep copy of
 * its parameter, goes back to page 1 and calls OnRefresh. OnRefresh cancels any load that is still
 * tracked in _taskId and starts the base class's LoadItemsTask. LoadNewPageTask asks the admin
 * service for one page of items for the selected non-Android nodes, then on the UI thread updates
 * PageCount and appends the returned items to _items. The column-visibility properties read the
 * saved grid settings, and OnPrint uses them as the starting columns of the print dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using CommonRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    /// <summary>
    /// NonShared creation policy makes MEF build a new instance, with its own view, for each import
    /// instead of sharing one.
    /// </summary>
    [Export(typeof(IHardwareInventoryViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class HardwareInventoryViewModel : PagingGridViewModel<HardwareInventoryItem>,
        IAttachable, IHardwareInventoryViewModel
    {
        #region Private vars

        /// <summary>
        /// One collection object is reused, and the ContextMenu getter refills it on every read.
        /// </summary>
        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu;

        #endregion

        #region Objects

        /// <summary>
        /// Null until the first tree selection; while it is null, OnRefresh clears the grid instead
        /// of loading.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeSelectEventParam;

        /// <summary>
        /// Holds a deep clone made in OnClientTreeSelected, so later changes to the event's own
        /// parameter object do not change which nodes are loaded.
        /// </summary>
        public ClientTreeSelectEventParam CurrentTreeItem
        {
            get { return _currentTreeSelectEventParam; }
            private set
            {
                _currentTreeSelectEventParam = value;
                NotifyPropertyChanged(nameof(CurrentTreeItem));
            }
        }

        #endregion

        #region Commands

        public ICommand RefreshCommand { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }

        public ICommand SelectAllCommand { get; private set; }

        public ICommand PrintCommand { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// total items per page
        /// </summary>
        public override Int32 PageSize
        {
            // Gives 1000 rows per page when nothing has been stored under this name yet.
            get => GetValue(nameof(PageSize), 1000);

            set
            {
                // The reload and the saving of the size happen only when SetValue returns true.
                if (SetValue(nameof(PageSize), value))
                {
                    // The page index goes back to 1 before the reload because the old index may
                    // lie beyond the new page count. For example, page 3 of 2500 rows at 1000 per
                    // page does not exist once the size becomes 2000.
                    PageIndex = 1;
                    OnRefresh(null);

                    // Saved so that the constructor can restore this page size for the next
                    // instance.
                    _settings.ClientsHardwareInventoryPageSize = value;
                }
            }
        }

        /// <summary>
        /// Reads the saved IsVisible of the "BiosRelease" column under the
        /// "HardwareInventory.GridSettings" key. It returns false when there are no grid settings,
        /// when the key is absent, or when no column has that unique name.
        /// </summary>
        public Boolean BiosReleaseVisible
        {
            get
            {
                // Comparing with true makes a null GridSettings dictionary count the same as a
                // missing key.
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    // List.Find returns the first column whose UniqueName matches, or null when
                    // none does, which leads to the default below.
                    var filterSetting = sett.Find(c => c.UniqueName == "BiosRelease");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Same lookup for "BiosReleaseDate", which is hidden by default.
        /// </summary>
        public Boolean BiosReleaseDateVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "BiosReleaseDate");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        public Boolean BiosVendorVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "BiosVendor");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Board columns follow the same pattern and are hidden when no saved setting exists.
        /// </summary>
        public Boolean BoardManufacturerVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "BoardManufacturer");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        public Boolean BoardProductVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "BoardProduct");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        public Boolean BoardVersionVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "BoardVersion");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// CPU identifier is hidden by default, unlike the CPU name and speed below.
        /// </summary>
        public Boolean CpuIdentifierVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "CpuIdentifier");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// This column defaults to true, so the CPU name shows unless a saved setting hides it. The
        /// same true default applies to CpuSpeedMhz, MemoryMB, SysDiskFreeMB and AllDisksFreeMB.
        /// The other columns default to false.
        /// </summary>
        public Boolean CpuNameVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "CpuName");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return true;
                }

                return true;
            }
        }

        public Boolean CpuSpeedMhzVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "CpuSpeedMhz");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return true;
                }

                return true;
            }
        }

        public Boolean CpuVendorVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "CpuVendor");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Visible by default, like the other size and CPU columns.
        /// </summary>
        public Boolean MemoryMBVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "MemoryMB");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return true;
                }

                return true;
            }
        }

        public Boolean SystemFamilyVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "SystemFamily");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        public Boolean SystemManufacturerVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "SystemManufacturer");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        public Boolean SystemProductNameVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "SystemProductName");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Free space on the system disk is visible by default.
        /// </summary>
        public Boolean SysDiskFreeMBVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "SysDiskFreeMB");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return true;
                }

                return true;
            }
        }

        public Boolean SystemVersionVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "SystemVersion");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Free space over all disks is visible by default, and OnPrint passes it as
        /// ShowAllDisksFree.
        /// </summary>
        public Boolean AllDisksFreeMBVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "AllDisksFreeMB");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return true;
                }

                return true;
            }
        }

        public Boolean BiosVersionVisible
        {
            get
            {
                if (_settings.GridSettings?.ContainsKey("HardwareInventory.GridSettings") == true)
                {
                    var sett = _settings.GridSettings["HardwareInventory.GridSettings"].ColumnSettings;
                    var filterSetting = sett.Find(c => c.UniqueName == "BiosVersion");
                    if (filterSetting != null)
                    {
                        return filterSetting.IsVisible;
                    }
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Every read clears the shared collection and adds the same five entries again, so
        /// bindings see a fresh list and no duplicates build up.
        /// </summary>
        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", ResHelper<CommonRes>.Get("Common.Refresh"),
                    RefreshCommand));
                // An entry built with no id, text or command, placed between Refresh and the
                // selection actions.
                _contextMenu.Add(new MenuItemModel());
                _contextMenu.Add(new MenuItemModel("Id-Common.SelectAll", ResHelper<Res>.Get("Common.mnuItemSelectAll"),
                    SelectAllCommand));
                // Copy uses Telerik's routed grid command, not a command of this view model, so
                // the grid itself performs the copy.
                _contextMenu.Add(new MenuItemModel("Id-Common.CopyToClipboard",
                    ResHelper<Res>.Get("Common.mnuItemCopyToClipboard"), RadGridViewCommands.Copy));
                _contextMenu.Add(new MenuItemModel("Id-Common.Print", ResHelper<CommonRes>.Get("Common.Print"), PrintCommand));
                return _contextMenu;
            }
        }

        #endregion

        /// <summary>
        /// The base constructor receives the shared services plus a false flag.
        /// </summary>
        [ImportingConstructor]
        public HardwareInventoryViewModel(IAdminServiceProvider adminService, IUISyncContext uiSync,
            IUIVisualizerService uiVisualizer, IMessenger messenger, IAdminSettings settings,
            IAdminServiceSettings serviceSettings)
            : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings, false)
        {
            _contextMenu = new ObservableCollectionEx<MenuItemModel>();

            // Assigning a stored page size goes through the PageSize setter. When SetValue returns
            // true, that setter reloads and saves again. At this point CurrentTreeItem is still
            // null, so the reload only clears the items.
            if (_settings.ClientsHardwareInventoryPageSize.HasValue)
            {
                PageSize = _settings.ClientsHardwareInventoryPageSize.Value;
            }

            // The commands are created after the page size is restored, so the setter's reload
            // does not depend on them.
            RefreshCommand = new DelegateCommand(OnRefresh);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            SelectAllCommand = new DelegateCommand(OnSelectAll);
            PrintCommand = new DelegateCommand(OnPrint);

            // The view is built here and bound to this instance, which makes the Visible
            // properties and commands available to its bindings.
            View = new HardwareInventoryView();
            View.DataContext = this;
        }

        public override void Attach()
        {
            // The HardwareInventory menu-change event is published before the base attach logic
            // runs.
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.HardwareInventory), false);
            base.Attach();
        }

        public override void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // The parameter is deep-cloned before it is stored, and the page index is reset before
            // the reload, so the new selection starts on page 1.
            this.CurrentTreeItem = e.Param.DeepClone();
            PageIndex = 1;
            OnRefresh(null);
            // Raised by name because IsWriteMode is not declared here. Its value can depend on the
            // new tree selection.
            NotifyPropertyChanged("IsWriteMode");
        }

        /// <summary>
        /// Only one load is tracked at a time, and _taskId holds its id. Guid.Empty means that no
        /// load is pending.
        /// </summary>
        protected override void OnRefresh(Object o)
        {
            if (_taskId != Guid.Empty)
            {
                // Cancelling first stops the results of an earlier selection or page from being
                // added to the grid after the new load starts.
                _adminService.Cancel(_taskId);
                _taskId = Guid.Empty;
            }

            // When CurrentTreeItem is null, the null-conditional comparison gives false, so
            // nothing is selected and the else branch runs.
            if (CurrentTreeItem?.SelectedClientTreeItems.Count > 0)
            {
                IsBusy = true;

                // InvokeAsync receives _taskId by ref so that it can store the new task's id. The
                // completion callback clears the busy flag and the id, and this lets the next
                // refresh skip cancellation.
                _adminService.InvokeAsync(LoadItemsTask(), ref _taskId, () =>
                    {
                        IsBusy = false;
                        _taskId = Guid.Empty;
                    }
                );
            }
            else
            {
                // With no selected tree items, the old rows are removed and IsLoading is turned
                // off instead of a request being sent.
                _items.Clear();
                IsLoading = false;
            }
        }

        /// <summary>
        /// The method yields two tasks in order: first the service call, then the UI-thread step
        /// that uses its result. The result is shared through the captured local variable.
        /// </summary>
        protected override IEnumerable<Task> LoadNewPageTask()
        {
            PagedDataResult<HardwareInventoryItem> result = null;

            // Android nodes are filtered out of the selected nodes before their ids are sent.
            yield return _adminService.InvokeAsync<NetgroupIDSettingsContainer<GetHardwareInventoryParam>, PagedDataResult<HardwareInventoryItem>>(
                s => s.BeginGetHardwareInventory,
                s => s.EndGetHardwareInventory,
                new NetgroupIDSettingsContainer<GetHardwareInventoryParam>
                {
                    NetgroupIDs =
                        CurrentTreeItem.SelectedClientNodes.Where(c => !c.Type.IsAndroidNode())
                            .ToIDsParam(),
                    Param = new GetHardwareInventoryParam
                    {
                        PageIndex = AutoLoadGrids ? ++_lastPageIndex : PageIndex,
                        PageSize = AutoLoadGrids ? (Int32?) null : PageSize
                    }
                },
                r => result = r
            );

            yield return _uiSync.Execute(() =>
            {
                // Result stays null if the callback never assigned it, and then the grid is left
                // unchanged.
                if (result == null)
                {
                    return;
                }

                // The page count is set in normal paging, or on the first auto-loaded page only.
                // For example, TotalCount 2500 with PageSize 1000 gives ceil(2.5) = 3 pages, and
                // TotalCount 0 gives Max(1, 0) = 1.
                if (!AutoLoadGrids || _lastPageIndex == 1)
                {
                    PageCount = Math.Max(1, (Int32) Math.Ceiling((Double) result.TotalCount / PageSize));
                }

                // A null or empty payload appends nothing, but it does not undo the page count set
                // above.
                if (result.PayLoad?.Count > 0)
                {
                    // Select runs while AddRange enumerates it, and it sets each item's Alias from
                    // its ServerName before the item enters _items.
                    _items.AddRange(result.PayLoad.Select(sig =>
                        {
                            sig.Alias = _settings.GetServerAlias(sig.ServerName);
                            return sig;
                        }
                    ));
                }
            });
        }

        /// <summary>
        /// Receives the grid's selection event. Only MapSelectorEventArgs replaces the selected
        /// items.
        /// </summary>
        private void OnSelectionChanged(Object obj)
        {
            if (obj is MapSelectorEventArgs arg)
            {
                _selectedItems.ReplaceRange(arg.SelectedItems.Cast<HardwareInventoryItem>());
            }

            // The count is published even when the argument is of another type; in that case it
            // reports the unchanged selection.
            _messenger.Publish(new ItemsEvent(_selectedItems.Count), false);
        }

        /// <summary>
        /// Set from outside through SetGridView. Until then it is null, and Select All does
        /// nothing.
        /// </summary>
        private RadGridView _gridView;

        public void SetGridView(RadGridView lv)
        {
            _gridView = lv;
        }

        private void OnSelectAll(Object obj)
        {
            _gridView?.SelectAll();
        }

        private void OnPrint(Object obj)
        {
            // The dialog starts with the columns that the grid shows.
            var hardwareParam = new GetHardwareInventoryParam
            {
                ShowAllDisksFree = AllDisksFreeMBVisible, ShowBiosRelease = BiosReleaseVisible, ShowBiosReleaseDate = BiosReleaseDateVisible,
                ShowBiosVendor = BiosVendorVisible, ShowBiosVersion = BiosVersionVisible, ShowBoardManufacturer = BoardManufacturerVisible,
                ShowBoardProduct = BoardProductVisible, ShowBoardVersion = BoardVersionVisible, ShowCpuIdentifier = CpuIdentifierVisible,
                ShowCpuName = CpuNameVisible, ShowCpuSpeedMhz = CpuSpeedMhzVisible, ShowCpuVendor = CpuVendorVisible, ShowMemory = MemoryMBVisible,
                ShowSysDiskFree = SysDiskFreeMBVisible, ShowSystemFamily = SystemFamilyVisible, ShowSystemManufacturer = SystemManufacturerVisible,
                ShowSystemProductName = SystemProductNameVisible, ShowSystemVersion = SystemVersionVisible
            };
            // Init passes copies of the selected and loaded items made with ToList, so later grid
            // changes do not alter what the dialog prints. Init skips the update if the dialog's
            // view model is another type. Click returns true for Cancel without printing. For
            // Preview and OK, it returns the result of Print, and Preview passes true.
            _uiVisualizer.ShowDialogModel<IPrintClientsHardwareDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("PrintClientsHardwareDialog.ClientsHardwareTitlePreview"),
                Buttons = new[] { DialogButton.Preview, DialogButton.OK, DialogButton.Cancel },
                Init = o => (o as PrintClientsHardwareDialogViewModel)?.Update(hardwareParam, _selectedItems.ToList(), _items.ToList()),
                Click = (o, b) => b == DialogButton.Cancel || ((PrintClientsHardwareDialogViewModel)o).Print(b == DialogButton.Preview)
            });
        }
    }
}
