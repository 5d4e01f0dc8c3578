/*
 * Backs a tree dialog for picking clients and netgroups on one or more admin servers. An init
 * sequence fetches the flat node list from the admin service and keeps it in _cachedItems.
 * ClientTreeItemViewModel children are then built from that cache one level at a time, either on
 * demand through LoadCommand or when preset IDs must be revealed and checked. The init methods
 * return lazy task sequences whose steps must run in order, because the UI steps read the cache
 * that the service callback fills. Checked state is read back from the cache, so clients under
 * branches never expanded are still returned.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// NonShared gives each import its own instance and therefore its own view.
    /// </summary>
    [Export(typeof(IClientSelectorViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class ClientSelectorViewModel : ViewModel, IClientSelectorViewModel, IDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        private readonly IUISyncContext _uiSync;
        /// <summary>
        /// Every view model built so far, across all servers. Lookups by IDParam go through this
        /// list, so a node can be found only once its parent has been loaded.
        /// </summary>
        private readonly List<ClientTreeItemViewModel> _cachedItemViewModels = new List<ClientTreeItemViewModel>();
        /// <summary>
        /// Flat node list from the last GetNodes reply. It is null until the first reply arrives.
        /// </summary>
        private List<ClientTreeItem> _cachedItems;
        private long? _tenantId = null;
        /// <summary>
        /// InitTaskWithTenant sets this and nothing resets it, so from then on Load shows only
        /// nodes whose TenantId equals _tenantId. A null _tenantId keeps only nodes without a
        /// tenant.
        /// </summary>
        private bool _useTenantFilter = false;
        public ObservableCollectionEx<ClientTreeItemViewModel> Items { get; } = new ObservableCollectionEx<ClientTreeItemViewModel>();

        [ImportingConstructor]
        public ClientSelectorViewModel(IAdminServiceProvider adminService, IAdminServiceSettings serviceSettings, IAdminSettings settings, IUISyncContext uiSync)
        {
            _adminService = adminService;
            _settings = settings;
            _serviceSettings = serviceSettings;
            _uiSync = uiSync;
            // Resolves to Load(object), which expects MapEventArgs carrying the tree item being
            // expanded.
            LoadCommand = new DelegateCommand(Load);
            View = new ClientSelector {DataContext = this};
        }

        public ICommand LoadCommand { get; }

        public bool IsBusy
        {
            // Defaults to true, so the view starts busy until an init sequence clears the flag.
            get { return GetValue<bool>(nameof(IsBusy), true); }
            set { SetValue(value); }
        }

        public bool AllowMultipleSelection
        {
            get { return GetValue<bool>(nameof(AllowMultipleSelection), true); }
            set { SetValue(value); }
        }

        public ClientTreeItemViewModel SelectedItem
        {
            get { return GetValue<ClientTreeItemViewModel>(); }
            set { SetValue(value); }
        }

        public IDsParam SelectedNetgroupIDs
        {
            // Built fresh on every read from GetCheckedItems, so it reflects the current check
            // boxes and includes clients under branches not yet expanded.
            get { return new IDsParam(GetCheckedItems().Select(c => c.IDParam).Distinct()); }
        }

        public System.Windows.Controls.Control View { get; }

        /// <summary>
        /// With allowedServerNames, only configured servers whose key is in that list are queried;
        /// otherwise every configured server is. An empty allowed list queries no server.
        /// </summary>
        public IEnumerable<Task> InitTask(IDsParam checkedIDs, List<NetgroupType> nodeTypes, IEnumerable<string> allowedServerNames = null, bool standardTenantOnly = false)
        {
            yield return _uiSync.Execute(() => { IsBusy = true; });

            if (allowedServerNames != null)
            {
                foreach (var t in InitTask(_serviceSettings.Server.Where(s => allowedServerNames.Contains(s.Key)).Select(s => s.Key).ToList(), checkedIDs, nodeTypes, standardTenantOnly))
                    yield return t;
            }
            else
            {
                foreach (var t in InitTask(_serviceSettings.Server.Select(s => s.Key).ToList(), checkedIDs, nodeTypes, standardTenantOnly))
                    yield return t;
            }

            yield return _uiSync.Execute(() =>
            {
                IsBusy = false;
            });
        }

        /// <summary>
        /// Core load sequence in three steps: mark busy on the UI thread, fetch nodes for the given
        /// servers and types, then rebuild Items. When standardTenantOnly is set, nodes carrying
        /// any TenantId are dropped before caching.
        /// </summary>
        private IEnumerable<Task> InitTask(List<string> serverNames, List<NetgroupType> nodeTypes, bool allowMultipleSelection = true, bool excludeAD = false, bool standardTenantOnly = false)
        {
            yield return _uiSync.Execute(() =>
            {
                IsBusy = true;
                AllowMultipleSelection = allowMultipleSelection;
            });

            yield return _adminService.InvokeAsync<GetNodesParam, List<ClientTreeItem>>(s => s.BeginGetNodes, s => s.EndGetNodes,
                new GetNodesParam { ServerNames = serverNames, NodeTypes = nodeTypes, IncludeActiveDirectory = !excludeAD },
                r =>
                {
                    _cachedItems = r.Where(item => !standardTenantOnly || !item.TenantId.HasValue).ToList();
                    // The old view models refer to the replaced data, so the lookup list is
                    // emptied before the tree is rebuilt.
                    _cachedItemViewModels.Clear();
                });

            yield return _uiSync.Execute(() =>
            {
                Items.Clear();
                // Loads and expands two levels below the node GetRoot returns: each of its
                // children, and the first child of each child.
                var root = GetRoot(serverNames);
                Load(root);
                root.IsExpanded = false;
                foreach (var child in root.Children)
                {
                    Load(child as ClientTreeItemViewModel);
                    child.IsExpanded = true;
                    // A top-level child without children of its own is left as it is.
                    var serverNode = child.Children.FirstOrDefault();
                    if (serverNode == null)
                        continue;
                    Load(serverNode as ClientTreeItemViewModel);
                    serverNode.IsExpanded = true;
                }

                IsBusy = false;
            });
        }

        /// <summary>
        /// A user who is neither master admin nor in super-user mode and has fewer than two Root
        /// nodes gets that Root node as the single top item. Otherwise there is one top item per
        /// server that has a Profile node. The view model created last is returned, or an
        /// unattached empty placeholder if none was created.
        /// </summary>
        private ClientTreeItemViewModel GetRoot(List<string> serverNames)
        {
            // Wenn nur 1 Server angemeldet ist, wird direkt die root-Ansicht angezeigt, falls der User nicht der masteradmin ist.
            ClientTreeItemViewModel root = new ClientTreeItemViewModel(null, new ClientTreeItem());
            if (!(_settings.IsMasterAdmin || _settings.IsSuperUserMode)
                && _cachedItems.Where(c => c.Type == NetgroupType.Root).Count() < 2)
            {
                root = new ClientTreeItemViewModel(null, _cachedItems.Find(c => c.Type == NetgroupType.Root));
                _cachedItemViewModels.Add(root);
                Items.Add(root);
            }
            else
            {
                foreach (var serverName in serverNames)
                {
                    // Login data is matched to the server name ignoring case, while the Profile
                    // node match on the next line is case-sensitive.
                    LoginData loginData = _settings.ServerData.Find(s => string.Equals(s.Server, serverName, System.StringComparison.OrdinalIgnoreCase));
                    ClientTreeItem item = _cachedItems.Find(c => c.Type == NetgroupType.Profile && string.Equals(c.ServerName, serverName));
                    if (item != null)
                    {
                        // Example: alias Main on server srv01 gives Main (srv01). The name is
                        // written into the cached item itself.
                        item.Name = loginData != null && !string.IsNullOrEmpty(loginData.Alias) ? loginData.Alias + " (" + loginData.Server + ")" : serverName; //ProductManagement requested that AdminUI should show Hostname of Servername is alias is missing (2020-08-13)
                        root = new ClientTreeItemViewModel(null, item);
                        _cachedItemViewModels.Add(root);
                        Items.Add(root);
                    }
                }
            }

            return root;
        }

        /// <summary>
        /// As in any iterator, these assignments run only when enumeration starts, and they stay in
        /// effect for later loads.
        /// </summary>
        public IEnumerable<Task> InitTaskWithTenant(List<string> serverNames, List<NetgroupType> nodeTypes, bool allowMultipleSelection = true, bool excludeAD = false, long? tenantId = null)
        {
            _tenantId = tenantId;
            _useTenantFilter = true;

            foreach (var t in InitTask(serverNames, nodeTypes, allowMultipleSelection, excludeAD, false))
                yield return t;
        }

        /// <summary>
        /// Runs the core sequence with multiple selection and Active Directory enabled, then checks
        /// the given IDs. The tree must exist first because Check works on loaded view models.
        /// </summary>
        public IEnumerable<Task> InitTask(List<string> serverNames, IDsParam checkedIDs, List<NetgroupType> nodeTypes, bool standardTenantOnly = false)
        {
            foreach (var t in InitTask(serverNames, nodeTypes, standardTenantOnly: standardTenantOnly))
                yield return t;

            yield return _uiSync.Execute(() =>
            {
                if (checkedIDs != null)
                {
                    Check(checkedIDs);
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Checks each requested ID, loading and expanding ancestors as needed so that its view
        /// model exists, then marks mixed branches as indeterminate. IDs with no cached node are
        /// skipped.
        /// </summary>
        private void Check(IDsParam netgroupIDs)
        {
            foreach (var id in netgroupIDs.Items())
            {
                var selected = _cachedItemViewModels.Find(p => p.Item.IDParam.Equals(id));

                // Wennj noch nicht geladen ist, müssen alle Elternelemente aufgeklappt werden, um an die Fahrt ran zu kommen

                if (selected == null)
                {
                    Stack<ClientTreeItem> parents = new Stack<ClientTreeItem>();

                    ClientTreeItem node = _cachedItems.Find(p => id.Equals(p.IDParam));
                    // Climbs the cached parent chain until it reaches a node with ID 0 or less, or
                    // a parent whose children are already built. Example: root R is loaded, target
                    // X sits under B, B sits under A, and A is still on demand; the loop pushes B,
                    // then A, and stops at R.
                    while (node != null && node.ID > 0)
                    {
                        var parent = _cachedItemViewModels.Find(p => p.Item.IDParam.Equals(node.ParentIdParam));
                        if (parent != null && !parent.IsLoadOnDemandEnabled)
                        {
                            // Eltern sind schon geladen
                            break;
                        }
                        parents.Push(_cachedItems.Find(p => p.IDParam.Equals(node.ParentIdParam)));
                        node = _cachedItems.Find(p => p.IDParam.Equals(node.ParentIdParam));
                    }

                    // Sollte immer &uuml;ber die Root-Gruppe gehen, also nur root-Gruppe geladen sein
                    // => Stack der Eltern abarbeiten

                    parents.Reverse();
                    // A Stack enumerates from the last push, so ancestors load top-down. In the
                    // example, A loads first and creates B's view model; then B loads and creates
                    // X's. Ancestors that have no view model are skipped.
                    foreach (var current in parents.Where(current => current != null))
                    {
                        var viewModel = _cachedItemViewModels.Find(vm => vm.Item.IDParam.Equals(current.IDParam));
                        if (viewModel != null)
                        {
                            Load(viewModel);
                            viewModel.IsExpanded = true;
                        }
                    }

                    // After expanding, the node with this ID is matched whatever its type.
                    selected = _cachedItemViewModels.Find(p => p.Item.IDParam.Equals(id));
                }
                if (selected != null)
                {
                    selected.IsChecked = true;
                }
            }

            // Knoten mit unterschiedlich ausgewählten Unterelementen auf unbestimmt (null) setzen
            foreach (var vm in _cachedItemViewModels)
            {
                // Looks at every loaded descendant, not only the direct children. Descendants that
                // are both true and false make the node null; when all descendants agree, the node
                // keeps its own value.
                var checkBoxvalues = vm.Children.Descendants(c => c.Children).Select(c => c.IsChecked).Distinct();
                if (checkBoxvalues.Count() > 1)
                {
                    vm.IsChecked = null;
                }
            }
        }

        private IEnumerable<ClientTreeItemViewModel> GetCheckedRoots()
        {
            // A checked node counts as a root when it has no tree parent or its parent is
            // indeterminate. A fully checked branch is therefore resolved once, from its topmost
            // checked node.
            return _cachedItemViewModels.Where(item => item.IsChecked == true && (!(item.Parent is ClientTreeItemViewModel parent) || parent.IsChecked == null));
        }

        public IEnumerable<ClientTreeItem> GetCheckedItems()
        {
            return GetCheckedRoots().SelectMany(item => GetCheckedItems(item.Item));
        }

        /// <summary>
        /// Resolves from _cachedItems rather than from the view models. A technical root yields
        /// every node with a positive ID on all servers, and a Profile node yields every such node
        /// on its own server. Other nodes are walked depth first: the start node and each container
        /// are added, containers are pushed for a later visit, and leaves are added directly.
        /// Children are matched by ParentID and ServerName.
        /// </summary>
        private IEnumerable<ClientTreeItem> GetCheckedItems(ClientTreeItem parent)
        {
            // Bei einem technischen Wurzelknoten werden alle Clients zurückgegeben
            if (parent.Type.IsTechRoot())
                return _cachedItems.Where(item => item.ID > 0).ToArray();
            if (parent.Type == NetgroupType.Profile)
                return _cachedItems.Where(item => item.ID > 0 && item.ServerName == parent.ServerName).ToArray();

            // Wieder über die Stackliste auflösen
            var result = new List<ClientTreeItem>();

            Stack<ClientTreeItem> children = new Stack<ClientTreeItem>();
            children.Push(parent);

            while (children.Count > 0)
            {
                ClientTreeItem node = children.Pop();
                result.Add(node);

                if (node.Type.CanHaveChildren())
                {
                    foreach (ClientTreeItem child in _cachedItems.Where(item => item.ParentID == node.ID && item.ServerName == node.ServerName))
                    {
                        if (child.Type.CanHaveChildren())
                        {
                            children.Push(child);
                        }
                        else
                        {
                            result.Add(child);
                        }
                    }
                }
            }

            return result;
        }

        private void Load(object parameter)
        {
            // A parameter that is not MapEventArgs, or an item of another view-model type, arrives
            // here as a null parent.
            Load((parameter as MapEventArgs)?.RadTreeViewItemItem as ClientTreeItemViewModel);
        }

        private void Load(ClientTreeItemViewModel parent)
        {
            // Profile nodes never appear as children; GetRoot places them at the top instead.
            var subItems = _cachedItems.Where(item => ((item.Type != NetgroupType.Profile) && (item.ParentID == parent.Item.ID) && (item.ServerName == parent.Item.ServerName)));
            if (_useTenantFilter)
            {
                subItems = subItems.Where(item => item.TenantId == _tenantId);
            }

            // Order is the tenant-free Root node first, then groups, then everything else by name.
            // OrderByDescending on a bool puts true before false.
            subItems = subItems.OrderByDescending(item => item.Type == NetgroupType.Root && !item.TenantId.HasValue).ThenByDescending(item => item.Type.IsGroup()).ThenBy(item => item.Name);
            // Clearing first lets a reload replace the children instead of adding them a second
            // time.
            parent.Children.Clear();
            foreach (ClientTreeItem item in subItems)
            {
                ClientTreeItemViewModel subViewModel = new ClientTreeItemViewModel(parent, item);
                parent.Children.Add(subViewModel);

                // A node that no cached item names as its parent is marked as having nothing to
                // load.
                if (_cachedItems.All(node => node.ParentID != item.ID))
                    subViewModel.IsLoadOnDemandEnabled = false;

                _cachedItemViewModels.Add(subViewModel);
            }

            // A checked parent passes its state to the new children so the subtree stays
            // consistent.
            if (parent.IsChecked == true)
                foreach (TreeViewItemViewModel child in parent.Children)
                {
                    child.IsChecked = true;
                }

            // Marks the parent as loaded. Check relies on this flag to know where to stop
            // climbing.
            parent.IsLoadOnDemandEnabled = false;
        }

        public List<ClientTreeItem> Clients
        {
            get
            {
                if (_cachedItems != null)
                {
                    // Returns only agent nodes, and null before any server reply.
                    return _cachedItems.Where(item => item.Type.IsAgent()).ToList();
                }

                return null;
            }
        }

        /// <summary>
        /// Built once when the type initializes, from every NetgroupType value on the Android path.
        /// WindowsNodes does the same for the Windows path.
        /// </summary>
        public static readonly List<NetgroupType> AndroidNodes = System.Enum.GetValues(typeof(NetgroupType)).Cast<NetgroupType>().Where(item => item.IsOnAndroidPath()).ToList();
        public static readonly List<NetgroupType> WindowsNodes = System.Enum.GetValues(typeof(NetgroupType)).Cast<NetgroupType>().Where(item => item.IsOnWindowsPath()).ToList();
    }
}
