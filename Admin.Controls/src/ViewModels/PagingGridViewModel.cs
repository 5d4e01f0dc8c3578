/*
 * Base view model for a grid that fills a Telerik QueryableCollectionView page by page and, when
 * auto-loading is allowed, keeps fetching pages in the background until a page adds nothing.
 * Subclasses supply the page loading (LoadNewPageTask), the reaction to a changed PageIndex
 * (OnRefresh) and the client tree handling. Attach subscribes to the messenger and to the view's
 * collection and filter events, so every change republishes the visible item count. Dettach undoes
 * those subscriptions and cancels any running task. Loads run as a task sequence through the admin
 * service, and changes to _items are marshalled onto the UI context.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using Telerik.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public abstract class PagingGridViewModel<T> : ViewModel, IDisposable
    {
        public System.Windows.Controls.Control View { get; protected set; }

        /// <summary>
        /// Activates or deactivates filtering or grouping.
        /// </summary>
        public ICommand SetFilterOrGroupActiveCommand { get; private set; }
        public ICommand PreviousPageCommand { get; private set; }
        public ICommand NextPageCommand { get; private set; }

        public QueryableCollectionView ItemsSource { get { return _itemsSource; } }

        public bool IsFilterOrGroupActive { get { return GetValue<bool>("IsFilterOrGroupActive"); } set { SetValue("IsFilterOrGroupActive", value); } }
        /// <summary>
        /// Auto-loading needs the settings flag plus either active filtering or grouping, or the
        /// constructor's forceAutoLoad. For example, with the flag on, no filter, and forceAutoLoad
        /// false, this is false.
        /// </summary>
        public bool AutoLoadGrids { get { return _settings.Param.AutoLoadGrids && (IsFilterOrGroupActive || _forceAutoLoad); } }
        public bool IsLoading { get { return GetValue<bool>("IsLoading"); } set { SetValue("IsLoading", value); } }
        public bool IsBusy { get { return GetValue<bool>("IsBusy"); } set { SetValue("IsBusy", value); } }
        public int PageCount { get { return GetValue<int>("PageCount", 1); } set { SetValue("PageCount", value); } }
        public int PageIndex
        {
            get
            {
                return GetValue<int>("PageIndex", 1);
            }
            set
            {
                // An out-of-range value is rejected but still raises PropertyChanged, so a bound
                // control falls back to the stored page. For example, with PageCount 3, assigning
                // 4 leaves PageIndex unchanged.
                if (value < 1 || value > PageCount)
                {
                    NotifyPropertyChanged("PageIndex");
                    return;
                }
                
                // Only a real change stores the value and calls OnRefresh, so assigning the
                // current page again does not reload.
                if (value != PageIndex)
                {
                    SetValue("PageIndex", value);
                    OnRefresh(null);
                }
            }
        }

        public abstract int PageSize { get; set; }

        protected readonly ObservableCollectionEx<T> _items = new ObservableCollectionEx<T>();
        protected readonly ObservableCollectionEx<T> _selectedItems = new ObservableCollectionEx<T>();

        protected readonly IUIVisualizerService _uiVisualizer;
        protected readonly IAdminServiceProvider _adminService;
        protected readonly IMessenger _messenger;
        protected readonly IAdminSettings _settings;
        protected readonly IAdminServiceSettings _serviceSettings;
        protected readonly IUISyncContext _uiSync;

        protected readonly QueryableCollectionView _itemsSource;

        /// <summary>
        /// Set to 1 or 0 by OnFilterOrGroupingChanged and reset to 0 by LoadItemsTask; it is
        /// compared with PageCount before a load starts.
        /// </summary>
        protected int _lastPageIndex;
        /// <summary>
        /// Id of the running admin service task, or Guid.Empty when none is running; InvokeAsync
        /// writes it through ref, and it is used for cancellation.
        /// </summary>
        protected Guid _taskId = Guid.Empty;

        private bool _forceAutoLoad;

        public PagingGridViewModel(IAdminServiceProvider adminService, IUISyncContext uiSync,
            IUIVisualizerService uiVisualizer, IMessenger messenger, IAdminSettings settings, IAdminServiceSettings serviceSettings,
            bool forceAutoLoad = false)
        {
            // The view wraps _items, so clearing or appending to _items is what the grid displays.
            _itemsSource = new QueryableCollectionView(_items);
            _forceAutoLoad = forceAutoLoad;
            _uiVisualizer = uiVisualizer;
            _messenger = messenger;
            _settings = settings;
            _adminService = adminService;
            _serviceSettings = serviceSettings;
            _uiSync = uiSync;
            SetFilterOrGroupActiveCommand = new DelegateCommand(OnFilterOrGroupingChanged);
            // The can-execute delegates keep both commands within 1..PageCount, and the PageIndex
            // setter rejects anything outside that range as well.
            PreviousPageCommand = new DelegateCommand(delegate (object o) { PageIndex--; }, delegate(object o) { return PageIndex > 1; });
            NextPageCommand = new DelegateCommand(delegate(object o) { PageIndex++; }, delegate(object o) { return PageIndex < PageCount; });
        }

        /// <summary>
        /// Each yielded task is expected to append one page to _items; LoadItemsTask detects the
        /// end of the data by comparing counts.
        /// </summary>
        protected abstract IEnumerable<System.Threading.Tasks.Task> LoadNewPageTask();
        public abstract void OnClientTreeSelected(ClientTreeSelectedEvent e);
        protected abstract void OnRefresh(object obj);

        public virtual void Attach()
        {
            // we don't know anything about the results yet
            _messenger.Publish(new ItemsEvent(-1, -1));

            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _itemsSource.FilterDescriptors.CollectionChanged += CollectionChanged;
            _itemsSource.FilterDescriptors.ItemChanged += FilterDescriptors_ItemChanged;
            _itemsSource.CollectionChanged += CollectionChanged;
        }

        public virtual void Dettach()
        {
            // The outstanding load is cancelled before unsubscribing, so it cannot keep filling
            // _items after detaching.
            if (_taskId != Guid.Empty)
            {
                _adminService.Cancel(_taskId);
                _taskId = Guid.Empty;
            }

            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _itemsSource.FilterDescriptors.CollectionChanged -= CollectionChanged;
            _itemsSource.FilterDescriptors.ItemChanged -= FilterDescriptors_ItemChanged;
            _itemsSource.CollectionChanged -= CollectionChanged;
        }

        protected virtual void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            PublishItems();
        }

        protected virtual void FilterDescriptors_ItemChanged(object sender, Telerik.Windows.Data.ItemChangedEventArgs<Telerik.Windows.Data.IFilterDescriptor> e)
        {
            PublishItems();
        }

        protected virtual void PublishItems()
        {
            // Count is taken from the view after filtering, so it is the number of visible rows.
            // The first argument is null here, whereas Attach sends -1 for both values.
            int count = _itemsSource.Count;
            _messenger.Publish(new ItemsEvent(null, count));
        }

        private void OnFilterOrGroupingChanged(object obj)
        {
            // The command parameter must be a boxed bool; null or any other type makes this cast
            // throw.
            bool active = (bool)obj;
            // Only an actual change of state has any effect; repeating the same value does
            // nothing.
            if (IsFilterOrGroupActive != active)
            {
                IsFilterOrGroupActive = active;

                // do automatic grid loading thing only
                // when the filtered/grouped content is enabled
                // first time
                if (active && PageIndex == 1)
                {
                    _lastPageIndex = 1; // already present content on first page
                }
                else
                {
                    _lastPageIndex = 0;
                }

                // AutoLoadGrids is computed and has no setter, so its change has to be announced
                // by hand after IsFilterOrGroupActive changes.
                NotifyPropertyChanged("AutoLoadGrids");

                if (AutoLoadGrids)
                {
                    // For example, activating on page 1 with PageCount 3 gives 3 > 1 and starts a
                    // load; with PageCount 1 nothing is loaded.
                    if (PageCount > _lastPageIndex)
                    {
                        // LoadItemsTask clears _items and reloads from the first page, and the new
                        // task id replaces _taskId.
                        _adminService.InvokeAsync(LoadItemsTask(), ref _taskId, null);
                    }
                }
                else
                {
                    // Turning auto-load off stops the loading indicator and cancels any running
                    // load.
                    IsLoading = false;
                    _lastPageIndex = 1; // already present content on first page
                    if (_taskId != Guid.Empty)
                    {
                        _adminService.Cancel(_taskId);
                        _taskId = Guid.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Yields tasks for the admin service to run in order. It clears _items and sets IsLoading
        /// on the UI context, then loads pages while each one adds items and AutoLoadGrids stays
        /// true, and finally clears IsLoading.
        /// </summary>
        protected IEnumerable<System.Threading.Tasks.Task> LoadItemsTask()
        {
            _lastPageIndex = 0;
            yield return _uiSync.Execute(() =>
                {
                    _items.Clear();
                    IsLoading = true;
                });
            bool wasAnyItemLoaded;
            do
            {
                var lastCount = _items.Count;
                foreach (var task in LoadNewPageTask())
                {
                    yield return task;
                }
                // For example, 50 items before and 50 after means the page was empty, and the loop
                // stops. AutoLoadGrids is checked again each pass, so deactivating stops the loop
                // after the current page.
                wasAnyItemLoaded = (_items.Count > lastCount);
            } while (wasAnyItemLoaded && AutoLoadGrids);
            yield return _uiSync.Execute(() =>
                {
                    IsLoading = false;
                });
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the managed view is released, and only when disposing is true.
                _itemsSource.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
