/*
 * Drives a dialog for choosing an Active Directory group from the AD server domains known to a
 * given server. Init stores the server name and runs LoadDataFromMmsAndRefreshUI as a sequence of
 * tasks through the admin service. That sequence fetches the server-domain list, then fetches the
 * groups of every listed domain into a cache keyed by domain ID. Finally, on the UI thread, it
 * picks a domain and shows any per-domain errors together. Choosing a domain rebuilds the root
 * nodes from that cache, LoadCommand adds child nodes on demand, and Refresh reloads either the
 * whole list or only the current domain, while IsValid and GetAdPath read the final selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// With the NonShared policy MEF creates a new instance for each import, so every dialog gets
    /// its own cache, selection and task id.
    /// </summary>
    [Export(typeof(ISelectAdGroupDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class SelectAdGroupDialogViewModel : ValidationViewModel, ISelectAdGroupDialogViewModel
    {
        #region IDialog -------- Expose all public methods & properties from View and ViewModel ------------------------------------

        /// <summary>
        /// Created once in the constructor with this view model as its DataContext.
        /// </summary>
        public Control View { get; private set; }

        #endregion


        #region Commands & Common Properties  ----------------------------------------------------------------------------------------

        public ICommand ConnectCommand { get; }
        public ICommand LoadCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand EditCommand { get; }
        public ICommand RefreshCommand { get; }
        public ObservableCollectionEx<AdItemViewModel> Items { get; }
        /// <summary>
        /// Set only in TreeItemPropertyChanged when a node becomes selected; none of the shown code
        /// resets it when the domain or tree changes.
        /// </summary>
        public AdGroupItem SelectedItem { get; private set; }

        /// <summary>
        /// Kept as the extended collection type so GetAllServerDomains can call AddRange on it,
        /// while the public property exposes it as a plain ObservableCollection.
        /// </summary>
        private readonly ObservableCollectionEx<AdServerDomainItemViewModel> _serverItems = new ObservableCollectionEx<AdServerDomainItemViewModel>();
        public ObservableCollection<AdServerDomainItemViewModel> ServerItems { get { return _serverItems; } }

        /// <summary>
        /// These attributes tie the rule keys NoAD and InvalidAD to resource messages; the rule
        /// conditions themselves are added in the constructor.
        /// </summary>
        [Rule(typeof(Res), "SelectAdGroupDialog.msgErrSelectValidDir", "InvalidAD")]
        [Rule(typeof(Res), "SelectAdGroupDialog.msgErrSelectDir", "NoAD")]
        public AdServerDomainItemViewModel SelectedServerDomainItem 
        { 
            get { return _selectedServerDomainItem; }
            // Acts only on a real change: it rebuilds the tree from the local cache without a
            // server call, then re-queries Delete and Edit because both CanExecute checks read the
            // selected domain's flags.
            set { if (_selectedServerDomainItem != value)
                  {
                      _selectedServerDomainItem = value;
                      NotifyPropertyChanged(() => SelectedServerDomainItem);
                      RefreshCurrentTreeFromCache();
                      DeleteCommand.RaiseCanExecuteChanged();
                      EditCommand.RaiseCanExecuteChanged();
                  }
            }
        }

        /// <summary>
        /// Set true before each server request and false in its callback; Cancel also clears it.
        /// </summary>
        public bool IsBusy
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// Set only by Init; when true the validation rules apply and IsValid does not require a
        /// group to be selected.
        /// </summary>
        public bool ServerDomainOnlyMode
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }
        #endregion
       
        #region ctor -----------------------------------------------------------------------------------------------------------------

        [ImportingConstructor]
        public SelectAdGroupDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IUISyncContext uiSyncContext)
        {
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _uiSync = uiSyncContext;

            ConnectCommand = new DelegateCommand(OnConnect);
            // Edit is enabled only when a domain is selected and its item is Editable; Delete
            // follows the same pattern with Deleteable.
            EditCommand = new DelegateCommand(OnEdit, o => ((SelectedServerDomainItem != null) && SelectedServerDomainItem.AdServerDomainItem.Editable));

            LoadCommand = new DelegateCommand(Load);
            DeleteCommand = new DelegateCommand(Delete, o => (SelectedServerDomainItem != null) && SelectedServerDomainItem.AdServerDomainItem.Deleteable);
            RefreshCommand = new DelegateCommand(Refresh);

            Items = new ObservableCollectionEx<AdItemViewModel>();

            // Both rules pass whenever ServerDomainOnlyMode is false. In that mode NoAD fails when
            // no server domains were loaded, and InvalidAD fails when the selected domain carries
            // a non-empty AdError, while a null selection passes InvalidAD.
            AddRule(() => SelectedServerDomainItem, new Infrastructure.ViewModels.ValidateRule("NoAD", () => !ServerDomainOnlyMode || ServerItems.Any()));
            AddRule(() => SelectedServerDomainItem, new Infrastructure.ViewModels.ValidateRule("InvalidAD", () => !ServerDomainOnlyMode || SelectedServerDomainItem == null || string.IsNullOrEmpty(SelectedServerDomainItem.AdServerDomainItem.AdError)));
            
            View = new SelectAdGroupDialog();
            View.DataContext = this;
        }

        #endregion


        #region private-/ helper methods ---------------------------------------------------------------------------------------------

        /// <summary>
        /// refresh the UI (.Items property = observable collection bound to the root nodes) from the local cache
        /// </summary>
        private void RefreshCurrentTreeFromCache()
        {
            // Cleared first, so a null selection or a domain with no cache entry leaves the tree
            // empty.
            Items.Clear();

            if (SelectedServerDomainItem == null)
                return;

            // No entry exists when the group request returned nothing for this ID; the tree then
            // stays empty until Refresh fetches that domain again.
            if (!_allGroupsFromAllServerDomains.ContainsKey(SelectedServerDomainItem.AdServerDomainItem.ID))
                return;
            
            // Only groups without a ParentGuid become roots; deeper levels are added later by
            // Load. Each root is hooked to TreeItemPropertyChanged so selecting it updates
            // SelectedItem, and it is expanded after being added.
            foreach (var adRootItem in _allGroupsFromAllServerDomains[SelectedServerDomainItem.AdServerDomainItem.ID].Where(item => string.IsNullOrEmpty(item.ParentGuid)))
            {
                var root = new AdItemViewModel(null, adRootItem);
                root.PropertyChanged += TreeItemPropertyChanged;
                Items.Add(root);
                root.IsExpanded = true;
            }
        }

        /// <summary>
        /// refresh the UI (.Items property = observable collection bound to the root nodes) from a certain MMS-server domain
        /// </summary>
        private void RefreshCurrentTreeFromServer()
        {
            Items.Clear();

            if (SelectedServerDomainItem == null)
                return;
            
            IsBusy = true;
            // _taskId is passed by ref so the request's id lands in the shared field that Cancel
            // passes back to the service.
            _adminService.InvokeAsync<GetAdGroupsParam, GetAdGroupsResult>(ref _taskId,
                prov => prov.BeginGetAdGroups,
                prov => prov.EndGetAdGroups,
                new GetAdGroupsParam {Server = _serverName, ServerDomainId = SelectedServerDomainItem.AdServerDomainItem.ID },
                r =>
                {
                    IsBusy = false;

                    // Only a non-empty result replaces the cache entry and refills the tree; a
                    // null or empty result keeps the old cache entry but leaves the already
                    // cleared tree empty.
                    if (r != null && r.AdGroupItems.Count > 0)
                    {
                        // SelectedServerDomainItem is read when the callback runs, not when the
                        // request was sent.
                        _allGroupsFromAllServerDomains[SelectedServerDomainItem.AdServerDomainItem.ID] = r.AdGroupItems;

                        foreach (var adRootItem in _allGroupsFromAllServerDomains[SelectedServerDomainItem.AdServerDomainItem.ID].Where(item => string.IsNullOrEmpty(item.ParentGuid)))
                        {
                            var root = new AdItemViewModel(null, adRootItem);
                            root.PropertyChanged += TreeItemPropertyChanged;
                            Items.Add(root);
                            root.IsExpanded = true;
                        };

                        // update the result of the "old" sync time stamp in the dropdown box
                        if (r.LastSyncTimestamp != null)
                            SelectedServerDomainItem.LastSyncTimeStamp = r.LastSyncTimestamp;
                    }
               }
            );
        }
        
        /// <summary>
        /// refresh all groups from the server
        /// </summary>
        private Task GetAllGroupsFromAllServerDomains()
        {
            var serverDomainIDs = ServerItems.Select(n => n.AdServerDomainItem.ID).ToArray(); // first convert to array (otherwise we get in trouble with Task and Select && because we would access the ServerItems-colelction across threads
            return _adminService.InvokeAsync<GetAllAdGroupsParam, Dictionary<int, GetAdGroupsResult>>(ref _taskId,
                    prov => prov.BeginGetAdGroupsFromAllServerDomains,
                    prov => prov.EndGetAdGroupsFromAllServerDomains,
                    new GetAllAdGroupsParam { Server = _serverName, ServerDomainIds = serverDomainIDs},
                    r =>
                    {
                        // A null result leaves the cache empty, so every domain shows an empty
                        // tree.
                        if (r == null)
                            return;

                        foreach (var entry in r)
                        {
                            var groups = entry.Value.AdGroupItems;
                            // Dictionary.Add throws on a key that is already present; both callers
                            // clear the cache before this request is made.
                            _allGroupsFromAllServerDomains.Add(entry.Key, groups);

                            // Single throws unless exactly one server item has this ID.
                            if (entry.Value.LastSyncTimestamp != null)
                                ServerItems.Where(n => n.AdServerDomainItem.ID == entry.Key).Single().LastSyncTimeStamp = entry.Value.LastSyncTimestamp; // update the result of the "OLD" sync time stamp in the dropdown box
                        }
                    });
          
        }

        #endregion

        #region public methods -------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Entry point for dialog to be used (to be called with .InvokeAsync after the dialog was opened)
        /// can be used to refresh the AD-Server-Domain list as well as to jump to a certain AD-Server-Domain (e.g. NO or YES synchronisation of the AD-Groups)
        /// </summary>
        public void Init(string serverName, bool serverDomainOnlyMode = false, int? selectedIndex = null, string server="", string domain = "")
        {
            _serverName = serverName;
            ServerDomainOnlyMode = serverDomainOnlyMode;

            SelectedServerDomainItem = null;   // if we select 0 (if there is no AD Server Domain there is no first item => KeyNotFoundException) 
            IsBusy = true;
            // IsBusy stays true until the last step of the task sequence sets it false; the
            // completion callback passed here does nothing.
            _adminService.InvokeAsync(LoadDataFromMmsAndRefreshUI(selectedIndex, server, domain), () => { });
        }

        #region methods that refresh all the data / accesses MMS-Server ---

        /// <summary>
        /// Iterator: none of this runs until the admin service enumerates it, so the two Clear
        /// calls happen at that point rather than during Init.
        /// </summary>
        private IEnumerable<Task> LoadDataFromMmsAndRefreshUI(int? selectedIndex, string server, string domain)
        {
            _serverItems.Clear(); // make sure there are no old collection items
            _allGroupsFromAllServerDomains.Clear();

            // STEP 1: Request info from the server
            yield return GetAllServerDomains();
            // This call reads ServerItems when the iterator resumes here, so it relies on the
            // previous step having already filled the domain list.
            yield return GetAllGroupsFromAllServerDomains();

            // STEP 2: Refresh UI (on UI-Thread)
            yield return _uiSync.Execute(() =>
            {
                if (_serverItems.Any())
                {
                    // The index is used only when it is in range. For example, with three domains
                    // an index of 2 selects the third domain, while 3 or -1 fall through to
                    // matching by server and domain.
                    if (selectedIndex != null && selectedIndex.Value >= 0 && ServerItems.Count > selectedIndex.Value)
                    {
                        SelectedServerDomainItem = _serverItems[selectedIndex.Value];
                    }
                    else
                    {
                        SelectedServerDomainItem = null; // avoid access to wrong server domains if the matching server/domain is not in the list of AD-Server-domains
                        // Matching needs both names and is case-insensitive through EqualsI on the
                        // server name and the domain; the first match wins.
                        if (!string.IsNullOrEmpty(server) && !string.IsNullOrEmpty(domain))
                        {
                            foreach (var serverDomain in _serverItems)
                            {
                                if (server.EqualsI(serverDomain.AdServerDomainItem.ADServerName) &&
                                    domain.EqualsI(serverDomain.AdServerDomainItem.Domain))
                                {
                                    SelectedServerDomainItem = serverDomain;
                                    break;
                                }
                            }
                        }
                        else
                            SelectedServerDomainItem = null;


                        // Fallback to the first domain; the surrounding Any check guarantees that
                        // index 0 exists.
                        if (SelectedServerDomainItem == null)
                            SelectedServerDomainItem = _serverItems[0]; // select the first server/domain from the list
                    }

                    // Errors from every domain, not only the selected one, are gathered into one
                    // message, each followed by a blank line, and shown once.
                    var sbError = new StringBuilder();
                    foreach (var serverdomain in _serverItems)
                    {
                        if (!string.IsNullOrEmpty(serverdomain.AdServerDomainItem.AdError))
                        {
                            sbError.AppendLine(string.Format(ResHelper<Res>.Get("SelectAdGroupDialog.AdErrorTemplate"), serverdomain.ADServerName, serverdomain.Domain, serverdomain.AdServerDomainItem.AdError)).AppendLine();
                        }
                    }
                    if (sbError.Length > 0) _uiVisualizer.ShowError(sbError.ToString());
                }

                // Reached even when no domains were returned, so the busy state and the validation
                // dirty flag are always reset.
                IsBusy = false;

                IsDirtyValidation = false;
            });

        }

        /// <summary>
        /// Appends the returned domains to the current list; a null or empty result leaves it
        /// empty, which the NoAD rule reports in server-domain-only mode.
        /// </summary>
        private Task GetAllServerDomains()
        {
            return _adminService.InvokeAsync<string, List<AdServerDomainItem>>(ref _taskId,
                    prov => prov.BeginGetAdServerDomains,
                    prov => prov.EndGetAdServerDomains,
                    _serverName,
                    r =>
                    {
                        if (r != null && r.Count > 0)
                        {
                            _serverItems.AddRange(r.Select(item => new AdServerDomainItemViewModel(item)));
                        }
                  });
        }

        #endregion

        /// <summary>
        /// Cancels only the request whose id is in _taskId, which is the most recently started one
        /// because every request shares that field.
        /// </summary>
        public void Cancel()
        {
            IsBusy = false;
            _adminService.Cancel(_taskId);
        }

        private void Load(object obj)
        {
            // The command argument is expected to be MapEventArgs carrying the expanded tree node.
            var parent = (obj as MapEventArgs)?.RadTreeViewItemItem as AdItemViewModel;
            // Children come from the selected domain's cached groups whose ParentGuid matches the
            // parent's Guid case-insensitively, sorted by Name, while root nodes keep the server's
            // order.
            foreach (var group in _allGroupsFromAllServerDomains[SelectedServerDomainItem.AdServerDomainItem.ID].Where(m => m.ParentGuid.EqualsI(parent.Item.Guid)).OrderBy(m => m.Name))
            {
                var child = new AdItemViewModel(parent, group);
                child.PropertyChanged += TreeItemPropertyChanged;
                parent.Children.Add(child);
            }

            // Turning off load-on-demand keeps a later expand from adding the same children again.
            parent.IsLoadOnDemandEnabled = false;
        }

        private void Refresh(object obj)
        {
            // The flag is set by OnConnect; in that case the whole domain list and cache are
            // reloaded and the first domain is selected.
            if (_addedNewServerDomain)  // if we added a new server domain we must refresh the server dropdown first...
            {
                _addedNewServerDomain = false;
                _adminService.InvokeAsync(UpdateAfterAddingServerDomain(), () => { });
            }
            else
            {
                RefreshCurrentTreeFromServer(); // otherwise we can just refresh the current tree (look if changes have been made in AD
            }
        }

        private void Delete(object obj)
        {
            IsBusy = true;
            // Captured before the call so the callback removes the deleted domain even if the
            // selection changes meanwhile.
            var item = SelectedServerDomainItem;
            _adminService.InvokeAsync<IDsParam>(ref _taskId,
                prov => prov.BeginDeleteAdServerDomainItem,
                prov => prov.EndDeleteAdServerDomainItem,
                new IDParam(_serverName, item.AdServerDomainItem.ID),
                () =>
                {
                    ServerItems.Remove(item);
                    Items.Clear(); // clear UI-tree

                    IsBusy = false;

                    // Selecting the first remaining domain rebuilds its tree from the cache; if
                    // none remain, the selection keeps pointing at the removed item.
                    if (_serverItems.Any())
                        SelectedServerDomainItem = _serverItems[0];
                });
        }

        private void TreeItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a node turning selected updates SelectedItem; deselection leaves the last
            // chosen group in place.
            var currentItem = sender as AdItemViewModel;
            if (e.PropertyName == "IsSelected" && currentItem.IsSelected)
            {
                SelectedItem = currentItem.Item;
            }
        }

        public bool IsValid()
        {
            // Runs the NoAD and InvalidAD rules first; a failure there stops the check.
            if (!Validate(() => SelectedServerDomainItem))
                return false;

            // Evaluated as (not ServerDomainOnlyMode and no group selected) or no domain selected,
            // so in server-domain-only mode a missing group passes.
            if ((!ServerDomainOnlyMode) && (SelectedItem == null) || (SelectedServerDomainItem == null))
                return false;

            // A group whose Used flag is set is rejected with an information message, even in
            // server-domain-only mode.
            if (SelectedItem != null && SelectedItem.Used)
            {
                _uiVisualizer.ShowInformation(ResHelper<Res>.Get("SelectAdGroupDialog.AdGroupAlreadyAssigned"));
                return false;
            }
        
            return true;
        }

        /// <summary>
        /// Builds the root group's name plus a comma and the selected group's name, for example
        /// root "corp" with selected "Sales" gives "corp,Sales". When the domain has no root group
        /// the result starts with the comma, as in ",Sales". It needs a cache entry for the
        /// selected domain and a non-null SelectedItem.
        /// </summary>
        public string GetAdPath()
        {
            var pathBuilder = new StringBuilder();
            var adRootItem = _allGroupsFromAllServerDomains[SelectedServerDomainItem.AdServerDomainItem.ID].Find(p => string.IsNullOrEmpty(p.ParentGuid));
            if (adRootItem != null)
            {
                pathBuilder.Append(adRootItem.Name);
            }

            pathBuilder.Append("," + SelectedItem.Name);
            return pathBuilder.ToString();
        }

        /// <summary>
        /// Same reload as LoadDataFromMmsAndRefreshUI, but the busy flag is raised through the UI
        /// context and the first domain is always selected instead of honouring an index or a
        /// server/domain pair.
        /// </summary>
        private IEnumerable<Task> UpdateAfterAddingServerDomain()
        {
            _serverItems.Clear();
            _allGroupsFromAllServerDomains.Clear();

            // STEP 1: Request info from the server
            yield return _uiSync.Execute(() =>
            {
                IsBusy = true;
            });

            yield return GetAllServerDomains();
            yield return GetAllGroupsFromAllServerDomains();



            yield return _uiSync.Execute(() =>
            {
                IsBusy = false;

                if (_serverItems.Any())
                {   
                    SelectedServerDomainItem = _serverItems[0];
                    // Raises a change notification for ServerItems after the list was refilled.
                    NotifyPropertyChanged(() => ServerItems);
                }
            });
       
        }


        #endregion

        #region Command handler ---------------------------------------------------------------------------------------------

        /// <summary>
        /// Opens the details dialog for connecting another domain, initialised with this view model
        /// and the server name. Either button marks _addedNewServerDomain, so the next Refresh
        /// reloads the full domain list. Click returns false only when the dialog's view model is
        /// not an IADDetailsDialogViewModel.
        /// </summary>
        private void OnConnect(object obj)
        {
            _uiVisualizer.ShowDialogModel<IADDetailsDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("ADDetailsDialog.ConnectForeignDomainTitle"),
                Buttons = new[] { DialogButton.Ok, DialogButton.Cancel },
                Init = o => (o as ADDetailsDialogViewModel)?.Init(this, _serverName),
                Click = (o, button) =>
                {
                    var viewmodel = o as IADDetailsDialogViewModel;
                    if (viewmodel == null)
                        return false;

                    if (button == DialogButton.Ok)
                    {
                        viewmodel.OnOk();
                        _addedNewServerDomain = true;
                    }

                    if (button == DialogButton.Cancel)
                    {
                        viewmodel.OnCancel();
                        _addedNewServerDomain = true;
                    }

                    return true;
                }
            });
        }

        /// <summary>
        /// Opens the same details dialog for the selected domain, passing its ID. Only Ok calls
        /// OnOk, and the add flag is left unset, so a later Refresh re-fetches just the current
        /// domain's tree.
        /// </summary>
        private void OnEdit(object obj)
        {
            _uiVisualizer.ShowDialogModel<IADDetailsDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("ADDetailsDialog.EditDomainDetailsTitle"),
                Buttons = new[] { DialogButton.Ok, DialogButton.Cancel },
                Init = o => (o as ADDetailsDialogViewModel)?.Init(this, _serverName, new IDParam(_serverName, SelectedServerDomainItem.AdServerDomainItem.ID)),
                Click = (o, button) =>
                {
                    var viewmodel = o as IADDetailsDialogViewModel;
                    if (viewmodel == null)
                        return false;

                    if (button == DialogButton.Ok)
                        viewmodel.OnOk();

                    return true;
                }
            });
        }

        #endregion
      
        #region fields --------------------------------------------------------------------------------------------------------------

        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceProvider _adminService;
        private string _serverName;
        private AdServerDomainItemViewModel _selectedServerDomainItem;

        /// <summary>
        /// Shared by every request this dialog starts; it stays Guid.Empty until the first request
        /// is made.
        /// </summary>
        private Guid _taskId = Guid.Empty;
        private readonly IUISyncContext _uiSync;

        /// <summary>
        /// Filled by GetAllGroupsFromAllServerDomains and, for a single domain, by
        /// RefreshCurrentTreeFromServer. It is read by RefreshCurrentTreeFromCache, Load and
        /// GetAdPath.
        /// </summary>
        private Dictionary<int, List<AdGroupItem>> _allGroupsFromAllServerDomains = new Dictionary<int, List<AdGroupItem>>();  // remember all the AD groups from ALL THE SERVER DOMAINS cached in the client

        /// <summary>
        /// Set by either button of the connect dialog and cleared by the next Refresh.
        /// </summary>
        private bool _addedNewServerDomain;

        #endregion

    }

}
