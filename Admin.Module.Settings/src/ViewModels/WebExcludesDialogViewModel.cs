/*
 * Backs a dialog for editing a list of web whitelist entries, grouped by tenant and server.
 * Entries are loaded through the admin service and wrapped as item view models in _allItems. They
 * are shown through a collection view whose filter hides entries marked deleted. Add, edit and
 * delete change only these in-memory items and their IsAdded, IsChanged and IsDeleted flags, and
 * ApplyTask sends all three groups in one apply call. Init supplies the tenant mapping and tenant
 * list that Load and the details dialogs read. MmsSelectionChanged sets the server names that
 * enable the commands and trigger each reload.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// NonShared creation means each import through this export gets its own instance, so the item
    /// lists and flags are never shared between dialogs.
    /// </summary>
    [Export(typeof(IWebExcludesDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class WebExcludesDialogViewModel : ViewModel, IWebExcludesDialogViewModel, IMainServerManager
    {
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceProvider _adminService;
        private readonly IUISyncContext _uiSync;
        private readonly IMainServerDialogManagerViewModel _mainServerManager;
        /// <summary>
        /// Holds every loaded or added entry, including those flagged deleted. They stay here so
        /// ApplyTask can still send them, and only the view filter hides them.
        /// </summary>
        private readonly ObservableCollectionEx<WebWhitelistItemViewModel> _allItems = new ObservableCollectionEx<WebWhitelistItemViewModel>();
        private readonly ObservableCollectionEx<WebWhitelistItemViewModel> _selectedItems = new ObservableCollectionEx<WebWhitelistItemViewModel>();
        /// <summary>
        /// Predicates that an item must all pass to be shown. RefreshFilter rebuilds the list each
        /// time.
        /// </summary>
        private readonly List<Predicate<object>> _filters = new List<Predicate<object>>();
        /// <summary>
        /// Names of the currently selected servers. An empty list makes UIEnabled false and makes
        /// OnAdd add nothing.
        /// </summary>
        private IList<string> _mmsNames = new List<string>();
        /// <summary>
        /// Set by every committed add, edit or delete and cleared by Load and Save. Together with
        /// IsMasterAdmin it decides whether MmsSelectionChanged asks to save first.
        /// </summary>
        private bool _changeDialogMessageSet;
        private readonly CollectionViewSource _items;
        /// <summary>
        /// Tenant-to-server pairs passed as the parameter of the load call.
        /// </summary>
        private List<CollectionItemPair<long?, string>> _tenantServerMapping = new List<CollectionItemPair<long?, string>>();

        [ImportingConstructor]
        public WebExcludesDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService,
            IMainServerDialogManagerViewModel mainServerManager, IAdminSettings settings, IUISyncContext uiSync)
        {
            _changeDialogMessageSet = false;
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            // Only this dependency is checked for null, because its View is used right away below.
            _mainServerManager = mainServerManager ?? throw new ArgumentNullException(nameof(mainServerManager));
            _uiSync = uiSync;
            IsSuperUser = settings?.IsSuperUserMode ?? false;
            IsMasterAdmin = settings?.IsMasterAdmin ?? false;

            // Exactly one selection is required because OnEdit takes the selected item with
            // SingleOrDefault.
            EditCommand = new DelegateCommand(OnEdit, o => SelectedItems.Count == 1 && UIEnabled);
            DeleteCommand = new DelegateCommand(OnDelete, o => SelectedItems.Count > 0 && UIEnabled);
            AddCommand = new DelegateCommand(OnAdd, o => UIEnabled);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            // The view source wraps _allItems, so filtering hides items without removing them from
            // the collection the save step reads.
            _items = new CollectionViewSource { Source = _allItems };

            // The view is owned by the main server manager. This instance becomes its data context
            // and supplies the dialog as its content.
            View = _mainServerManager.View;
            View.DataContext = this;
            mainServerManager.SetContentView(new WebExcludesDialog());
        }

        public Control View { get; private set; }

        public bool IsMasterAdmin { get; private set; }

        public bool UIEnabled => _mmsNames != null && _mmsNames.Count > 0;

        public CollectionViewSource Items => _items;
        public ObservableCollectionEx<WebWhitelistItemViewModel> SelectedItems => _selectedItems;

        public ObservableCollectionEx<TenantItem> TenantItems { get; } = new ObservableCollectionEx<TenantItem>();

        public bool IsBusy
        {
            get => GetValue(nameof(IsBusy), false);
            set => SetValue(nameof(IsBusy), value);
        }

        public bool IsSuperUser { get; private set; }

        public ICommand EditCommand { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        public ICommand AddCommand { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }

        public void Init(List<CollectionItemPair<long?, string>> tenantServerMapping,
            TenantItem[] tenantsItems)
        {
            _tenantServerMapping.ReplaceRange(tenantServerMapping);
            TenantItems.ReplaceRange(tenantsItems);
            // Registers this view model with the manager through its IMainServerManager interface.
            _mainServerManager.SetIMainServerManagerInterface(this);
            NotifyPropertyChanged(nameof(Items));
        }

        public void Load()
        {
            _changeDialogMessageSet = false;
            IsBusy = true;
            // Uses the begin/end pair with the tenant mapping as argument. The lambda receives the
            // loaded list when the call completes.
            _adminService.InvokeAsync(
            adminService => adminService.BeginGetWebWhitelistItems,
            adminService => adminService.EndGetWebWhitelistItems,
            _tenantServerMapping, (List<WebWhitelistItem> t) =>
            {
                var converter = new TenantNameConverter();
                // Fills each entry's tenant name from the tenant list given to Init before the
                // entries are wrapped.
                foreach (var itx in t.ToList())
                {
                    itx.TenantName = converter.GetNameFromTenants(itx.TenantId, TenantItems);
                }

                // Replacing the whole collection drops any pending added, changed or deleted items
                // that have not been saved.
                _allItems.ReplaceRange(t.Select(item => new WebWhitelistItemViewModel(item)));
                // Reassigning the filter makes the view evaluate the new items.
                RefreshFilter();
                // All three commands depend on UIEnabled, which may have changed with the new
                // server names, so their states are refreshed.
                DeleteCommand.RaiseCanExecuteChanged();
                EditCommand.RaiseCanExecuteChanged();
                AddCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(UIEnabled));
                IsBusy = false;
            });
        }

        public void Save(Action action)
        {
            _changeDialogMessageSet = false;
            IsBusy = true;
            // Runs the task sequence from ApplyTask, then the caller's action. IsBusy is cleared
            // only inside that callback.
            _adminService.InvokeAsync(ApplyTask(), () =>
            {
                action();
                IsBusy = false;
            });
        }

        /// <summary>
        /// As an iterator, the body runs only when enumerated, so the three lists reflect the item
        /// flags at that moment. Deleted items keep their flag afterwards until the next Load
        /// replaces them.
        /// </summary>
        public IEnumerable<Task> ApplyTask()
        {
            var param = new ApplyWebWhitelistItemsParamWithAuditing
            {
                ApplyWebWhitelistItemsParam = new ApplyWebWhitelistItemsParam
                {
                    DeleteWebWhitelistItems = _allItems.Where(item => item.IsDeleted).Select(item => item.WebWhitelistItem).ToList(),
                    UpdateWebWhitelistItems = _allItems.Where(item => item.IsChanged).Select(item => item.WebWhitelistItem).ToList(),
                    AddWebWhitelistItems = _allItems.Where(item => item.IsAdded).Select(item => item.WebWhitelistItem).ToList()
                }
            };

            // Sends deletions, updates and additions together in one apply call.
            yield return _adminService.InvokeAsync(
                adminService => adminService.BeginApplyWebWhitelistItems,
                adminService => adminService.EndApplyWebWhitelistItems,
                param);

            // The flag reset runs through the UI sync context because _allItems is bound to the
            // view. Added and changed items then count as saved and are not sent again.
            yield return _uiSync.Execute(() =>
            {
                foreach (var item in _allItems.Where(item => item.IsAdded || item.IsChanged))
                {
                    item.IsAdded = false;
                    item.IsChanged = false;
                }
            });
        }

        private void OnSelectionChanged(object obj)
        {
            // Other argument types leave the selection unchanged, but the command states are still
            // refreshed below.
            if (obj is MapSelectorEventArgs args)
            {
                _selectedItems.Clear();

                foreach (var item in args.SelectedItems.Cast<WebWhitelistItemViewModel>())
                {
                    _selectedItems.Add(item);
                }
            }

            DeleteCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
        }

        private void RefreshFilter()
        {
            _filters.Clear();
            // Hides entries marked deleted. The cast assumes the view holds only
            // WebWhitelistItemViewModel items.
            _filters.Add(m => m != null && !((WebWhitelistItemViewModel)m).IsDeleted);
            // Items that are not view models reach the predicates as null and fail the first one.
            _items.View.Filter = m => _filters.All(f => f((m as WebWhitelistItemViewModel)));
        }

        private void OnEdit(object obj)
        {
            // Null when nothing is selected. The command's CanExecute normally guarantees exactly
            // one item.
            WebWhitelistItemViewModel itemModel = SelectedItems.SingleOrDefault();

            _uiVisualizer.ShowDialogModel<IWebExcludeDetailsDialogViewModel>(this,
                new DialogOptions()
                {
                    Title = ResHelper<Res>.Get("WebExcludeDetailsDialog.Title"),
                    Init = o =>
                    {
                        // The dialog edits a new item built from the URL, description and tenant.
                        // A cancelled dialog leaves the selected item unchanged.
                        if (itemModel == null)
                            return;
                        (o as WebExcludeDetailsDialogViewModel)?.Init(new WebWhitelistItemViewModel(new WebWhitelistItem {Url = itemModel.Url, Description = itemModel.Description, TenantId = itemModel.TenantId }), TenantItems.ToArray());
                    },
                    Click = (o, b) =>
                    {
                        // Any non-commit button closes without changes. Invalid input returns
                        // false before anything is applied.
                        if (!b.IsCommit())
                            return true;

                        if (!((WebExcludeDetailsDialogViewModel)o).IsValid())
                            return false;

                        WebWhitelistItemViewModel model = ((WebExcludeDetailsDialogViewModel) o)?.Model;
                        var converter = new TenantNameConverter();
                        // Items still flagged added stay as additions, so ApplyTask sends them as
                        // adds rather than updates.
                        if (itemModel?.IsAdded == false)
                            itemModel.IsChanged = true;
                        if (itemModel != null && model != null)
                        {
                            itemModel.Url = model.Url;
                            // Each committed edit also resets the entry's date to the current
                            // time.
                            itemModel.DateAdded = DateTime.Now;
                            itemModel.Description = model.Description;
                            itemModel.TenantId = model.TenantId;
                            itemModel.TenantName = converter.GetNameFromTenants(model.TenantId, TenantItems);
                        }

                        RefreshFilter();
                        _changeDialogMessageSet = true;
                        return true;
                    }
                });
        }

        private void OnDelete(object args)
        {
            // Keyboard events act only for the Delete key. Command invocations with other
            // arguments fall through to the delete.
            if (args is MapKeyboardEventArgs && (args as MapKeyboardEventArgs)?.Key != Key.Delete)
            {
                    return;
            }
            foreach (var item in SelectedItems)
            {
                // Only entries with a positive ID are flagged for deletion on the server. For a
                // selection of an item with ID 5 and a new item with ID 0, the first is flagged
                // and the second is removed outright below.
                if (item.IDParam.ID > 0)
                {
                    item.IsDeleted = true;
                }
            }
            // Removes the unflagged, never-saved items from the collection, so ApplyTask sends
            // nothing for them.
            _allItems.RemoveRange(SelectedItems.Where(item => !item.IsDeleted));
            RefreshFilter();
            _changeDialogMessageSet = true;
        }

        private void OnAdd(object obj)
        {
            _uiVisualizer.ShowDialogModel<IWebExcludeDetailsDialogViewModel>(this,
                new DialogOptions()
                {
                    Title = ResHelper<Res>.Get("WebExcludeDetailsDialog.Title"),
                    Init = o =>
                        (o as WebExcludeDetailsDialogViewModel)?.Init(new WebWhitelistItemViewModel(new WebWhitelistItem()), TenantItems.ToArray()),
                    Click = (o, b) =>
                    {
                        if (!b.IsCommit())
                            return true;

                        if (!((WebExcludeDetailsDialogViewModel)o).IsValid())
                            return false;

                        var model = ((WebExcludeDetailsDialogViewModel) o)?.Model;
                        var converter = new TenantNameConverter();
                        if (model != null)
                        {
                            model.DateAdded = DateTime.Now;
                            model.IsAdded = true;
                            // With a single tenant, the new entry is always assigned to that
                            // tenant, whatever was picked in the dialog.
                            if (TenantItems.ToList().Count == 1)
                            {
                                model.TenantName = TenantItems[0].Name;
                                model.TenantId = TenantItems[0].Id;
                            }
                            else
                                model.TenantName = converter.GetNameFromTenants(model.TenantId, TenantItems);
                            // Adds one entry per selected server, setting ServerName before each
                            // add. With two servers the loop adds two items. With no servers it
                            // adds none, although the flag below is still set.
                            foreach (var name in _mmsNames)
                            {
                                model.WebWhitelistItem.ServerName = name;
                                _allItems.Add(new WebWhitelistItemViewModel(model));
                            }
                        }

                        RefreshFilter();
                        _changeDialogMessageSet = true;
                        return true;
                    }
                });
        }

        public void MmsSelectionChanged(IList<string> mmsNames)
        {
            // The prompt appears only for a master admin with uncommitted edits. In every other
            // case the reload simply replaces the items, and pending edits are lost.
            if (_changeDialogMessageSet && IsMasterAdmin)
            {
                _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("WebExcludesDialog.msgSaveWenIMWhiteList"), CustomDialogIcons.Question,
                    result =>
                    {
                        // reset
                        if (result != CustomDialogResults.Yes)
                        {
                            // Declining discards the pending edits by reloading for the new
                            // servers.
                            _mmsNames = mmsNames;
                            Load();
                        }
                        else
                        {
                            // Accepting saves first. The server names change and the reload runs
                            // only in the save callback, after the apply tasks.
                            Save(() =>
                            {
                                _mmsNames = mmsNames;
                                Load();
                            });
                        }
                    });
            }
            else
            {
                _mmsNames = mmsNames;
                Load();
            }
        }
    }
}
