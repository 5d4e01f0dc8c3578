/*
 * A dialog view model for picking file and folder paths. Paths come from browsing a remote
 * machine's folder tree through the admin service, or from typing them by hand; either way they
 * collect in Folders, which can also be saved to or loaded from a text file. InitView fills the
 * server list, and choosing a server sets off a chain: LoadTenants picks a tenant, that runs
 * LoadMachinesNames, which may pick a machine, and picking a machine resets the tree to a single
 * root. Expanding a tree node runs Load, which starts the InitTask or LoadTask iterator under the
 * shared _activeGuid so OnCancel can stop it; results reach Items and Info through _uiSync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using FileMode = System.IO.FileMode;
using Tenant = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    ///     Select Folders Dialog ViewModel
    /// </summary>
    [Export(typeof(ISelectFoldersDialogViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectFoldersDialogViewModel : ValidationViewModel, ISelectFoldersDialogViewModel
    {
        #region fields

        /// <summary>
        /// Runs the folder queries and the task iterators, and cancels them by id.
        /// </summary>
        private readonly IAdminServiceProvider _adminService;
        /// <summary>
        /// Per-server settings: each server's write mode and whether it is an Azure environment.
        /// </summary>
        private readonly IAdminServiceSettings _serviceSettings;
        /// <summary>
        /// Used inside the task iterators to apply query results to the tree and to Info.
        /// </summary>
        private readonly IUISyncContext _uiSync;
        private readonly IUIVisualizerService _uiVisualizer;

        /// <summary>
        /// Id of the running browse operation, written by InvokeAsync through ref in Load and read
        /// by OnCancel; each expansion overwrites it, so Cancel only targets the most recent one.
        /// </summary>
        private Guid _activeGuid;
        /// <summary>
        /// When true, the machine list holds only the selected server itself instead of the clients
        /// grouped under it.
        /// </summary>
        private bool _searchOnServer;

        /// <summary>
        ///     selected machine
        /// </summary>
        private NameParam _selectedMachine;
        /// <summary>
        /// Client items grouped by server name; LoadTenants reads the group of the selected server
        /// to build the tenant list.
        /// </summary>
        private IEnumerable<IGrouping<string, ClientTreeItem>> _serverGrp;
        /// <summary>
        /// Distinct server names from the client items, copied into Servers by LoadServer.
        /// </summary>
        private IEnumerable<string> _server;
        /// <summary>
        /// Tenant id to display name; for a duplicate id the first name from InitView is kept, and
        /// LoadTenants looks names up here.
        /// </summary>
        private Dictionary<long, string> _tenants = new Dictionary<long, string>();
        /// <summary>
        /// Client items grouped by the pair (server name, tenant id); LoadMachinesNames takes the
        /// group that matches both current selections.
        /// </summary>
        private IGrouping<Tuple<string, long?>, ClientTreeItem>[] _tenantGrp;
        /// <summary>
        /// Kept so the SelectedMachine setter can find the chosen machine's agent type.
        /// </summary>
        private IEnumerable<ClientTreeItem> _clientTreeItems;

        #endregion

        #region properties view model

        /// <summary>
        ///     Selected Items in tree
        /// </summary>
        public ObservableCollectionEx<FileFolderSelectorItemViewModel> SelectedTreeItems { get; } = new ObservableCollectionEx<FileFolderSelectorItemViewModel>();

        /// <summary>
        /// Holds the list box selection only while more than one entry is selected; a single
        /// selection lives in SelectedFolder instead.
        /// </summary>
        private ObservableCollectionEx<string> SelectedFolders { get; } = new ObservableCollectionEx<string>();
        /// <summary>
        ///     Selected Items in list box
        /// </summary>
        public ObservableCollectionEx<string> Folders { get; } = new ObservableCollectionEx<string>();

        /// <summary>
        ///     Root element
        /// </summary>
        public ObservableCollectionEx<FileFolderSelectorItemViewModel> Items { get; } = new ObservableCollectionEx<FileFolderSelectorItemViewModel>();

        /// <summary>
        ///     server combobox
        /// </summary>
        public ObservableCollectionEx<string> Servers { get; } = new ObservableCollectionEx<string>();

        /// <summary>
        ///     tenant combobox
        /// </summary>
        public ObservableCollectionEx<KeyValuePair<long?, string>> Tenants { get; } = new ObservableCollectionEx<KeyValuePair<long?, string>>();

        /// <summary>
        ///     machines combobox
        /// </summary>
        public ObservableCollectionEx<NameParam> Clients { get; } = new ObservableCollectionEx<NameParam>();

        #endregion

        /// <summary>
        ///     ctor.
        /// </summary>
        [ImportingConstructor]
        public SelectFoldersDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IUISyncContext uiSync,
            IAdminServiceSettings serviceSettings)
        {
            // Only registers a lambda; IsPathValid is evaluated later, so it can run before the
            // fields and commands below are set.
            InitRules();

            _adminService = adminService;
            _serviceSettings = serviceSettings;
            _uiVisualizer = uiVisualizer;
            _uiSync = uiSync;
        
            CancelCommand = new DelegateCommand(OnCancel);
            // Delete is enabled by a single selected entry or by a multi-selection kept in
            // SelectedFolders.
            DeleteFolderCommand = new DelegateCommand(OnDeleteFolder, o => !string.IsNullOrEmpty(SelectedFolder) || SelectedFolders.Count > 0);
            EditCommand = new DelegateCommand(OnEditSelectedFolderValue, o => !string.IsNullOrEmpty(SelectedFolder));
            // Add needs non-empty text that is either not yet listed or backed by a pending tree
            // selection, so tree picks can be added even when the text is already in the list.
            AddFolderCommand = new DelegateCommand(OnAddManuallyTypedFolder, o => !string.IsNullOrEmpty(CurrentFolder) && (!Folders.Contains(CurrentFolder) || SelectedTreeItems.Count > 0));
            LoadChildrenCommand = new DelegateCommand(Load);
            ExportCommand = new DelegateCommand(OnExport);
            ImportCommand = new DelegateCommand(OnImport);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            SelectedFoldersSelectionChangedCommand = new DelegateCommand(OnSelectedFoldersSelectionChanged);

            // Each instance is created non-shared and builds its own dialog bound to itself.
            View = new SelectFoldersDialog {DataContext = this};
            // Machine list changes re-raise IsWindowsNode for bindings that depend on it.
            Clients.CollectionChanged += Clients_CollectionChanged;
        }

        private void Clients_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(IsWindowsNode));
        }

        #region Commands

        public ICommand CancelCommand { get; }

        public ICommand AddManualFolderCommand { get; private set; }

        /// <summary>
        ///     delete Commmand
        /// </summary>
        public ICommand DeleteFolderCommand { get; }

        /// <summary>
        ///     edit manual inserted command
        /// </summary>
        public ICommand EditCommand { get; }

        /// <summary>
        ///     add command
        /// </summary>
        public ICommand AddFolderCommand { get; }

        public ICommand ExportCommand { get; }

        public ICommand ImportCommand { get; }

        /// <summary>
        ///     load children command
        /// </summary>
        public ICommand LoadChildrenCommand { get; }

        /// <summary>
        ///     selected item in tree
        /// </summary>
        public ICommand SelectionChangedCommand { get; }

        /// <summary>
        ///     selected item in list
        /// </summary>
        public ICommand SelectedFoldersSelectionChangedCommand { get; }

        #endregion

        #region properties
        /// <summary>
        ///     is the selected machine a windows agent
        /// </summary>
        public bool IsWindowsNode
        {
            get => GetValue<bool>();
            set
            {
                SetValue(value);
                // IsPathValid and AllowPlaceHolders depend on the node type, so they have to be re-raised here.
                NotifyPropertyChanged(nameof(IsPathValid), nameof(AllowPlaceHolders));
            }
        }

        /// <summary>
        /// Set by InitView to true only when every involved server is in write mode.
        /// </summary>
        public bool IsWriteMode
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
        /// <summary>
        ///     is placeholders allowed
        /// </summary>
        public bool AllowPlaceHolders
        {
            // The stored flag is reported only on Windows nodes; for example, stored true on a
            // non-Windows node reads as false.
            get => IsWindowsNode && GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        ///     which file folder query mode (file, folder or both)
        /// </summary>
        public QueryType FileFolderMode
        {
            get => GetValue<QueryType>();
            set => SetValue(value);
        }

        /// <summary>
        ///     is something in progress
        /// </summary>
        public bool IsBusy
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Status text shown after a failed browse; Load clears it before each expansion.
        /// </summary>
        public string Info
        {
            get => GetValue(string.Empty);
            set => SetValue(value);
        }

        /// <summary>
        ///     Selected Tree Item
        /// </summary>
        public FileFolderSelectorItemViewModel SelectedTreeItem
        {
            get => GetValue<FileFolderSelectorItemViewModel>();
            set
            {
                // SetValue returns true only on an actual change; only then is the path copied and
                // the add command refreshed.
                if (SetValue(value))
                {
                    // A null selection leaves the typed text as it is.
                    if (value != null)
                        CurrentFolder = value.Item.FullFileName;
                    AddFolderCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        ///     selected manual file
        /// </summary>
        public string SelectedFolder
        {
            get => GetValue<string>();
            set
            {
                // Choosing a list entry puts its text into CurrentFolder and deselects the tree,
                // so the text box shows the list entry and not a tree path.
                SetValue(value);
                if (value != null)
                {
                    CurrentFolder = value;
                    if (SelectedTreeItem != null)
                    {
                        SelectedTreeItem.IsSelected = false;
                        // This null assignment goes through the SelectedTreeItem setter, which
                        // skips CurrentFolder for null, so the text just copied is kept.
                        SelectedTreeItem = null;
                    }
                }
                DeleteFolderCommand.RaiseCanExecuteChanged();
                EditCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        ///     current folder path for manual input
        /// </summary>
        [Rule(typeof(Res), "SelectFoldersDialog.WrongPathSeparator")]
        public string CurrentFolder
        {
            // Defaults to an empty string, so IsPathValid and the Length checks do not meet null
            // before the first set.
            get => GetValue(string.Empty);
            set
            {
                SetValue(value);
                // The path rule depends on this text, so validity is re-raised along with the add
                // command.
                NotifyPropertyChanged(nameof(IsPathValid));
                ((DelegateCommand)AddFolderCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        ///     validation issue
        /// </summary>
        public bool IsPathValid => IsWindowsNode || CurrentFolder.StartsWithI(@"/") || CurrentFolder.Length == 0;

        /// <summary>
        /// Validation for CurrentFolder: on Windows nodes any text passes; otherwise the text must
        /// be empty or start with '/' as checked by StartsWithI, so "/home" passes and "C:\Temp"
        /// fails, showing the WrongPathSeparator message.
        /// </summary>
        private void InitRules()
        {
            AddRule(nameof(CurrentFolder), new ValidateRule(() => IsPathValid));
        }

        /// <summary>
        ///     all userdirs
        /// </summary>
        public bool BackupUserFolders
        {
            // Switching on adds the "%users%" entry only if it is not already listed; switching
            // off removes the matching entry.
            get => GetValue<bool>();
            set
            {
                SetValue(value);

                if (value)
                {
                    if (Folders.Any(item => string.CompareOrdinal(item, "%users%") == 0) == false)
                        Folders.Add("%users%");
                }
                else
                {
                    var selected = Folders.SingleOrDefault(item => string.CompareOrdinal(item, @"%users%") == 0);

                    if (selected != null)
                        Folders.Remove(selected);
                }
            }
        }

        /// <summary>
        /// The server combobox is shown only when there is more than one server to choose from.
        /// </summary>
        public bool IsServerVisible => Servers.Count > 1;

        /// <summary>
        ///     selected server
        /// </summary>
        public string SelectedServer
        {
            // Every set reloads the tenants, which in turn reloads machines and resets the tree.
            get => GetValue<string>();
            set
            {
                SetValue(value);
                LoadTenants();
            }
        }

        /// <summary>
        /// The tenant combobox is shown only with more than one known tenant and a server that is
        /// not an Azure environment.
        /// </summary>
        public bool IsTenantVisible => _tenants.Count > 1 && !_serviceSettings.IsAzureEnvironment(SelectedServer);

        /// <summary>
        ///     selected tenant
        /// </summary>
        public long? SelectedTenantId
        {
            get => GetValue<long?>();
            set
            {
                // Null replacing null is not a change for SetValue, so the notification is raised
                // explicitly in that case.
                if (!SelectedTenantId.HasValue && !value.HasValue)
                {
                    SetValue(value);
                    NotifyPropertyChanged(nameof(SelectedTenantId));
                }
                else
                    SetValue(value);

                // Runs on every set, even an unchanged one, so the machine list and tree are
                // always rebuilt.
                LoadMachinesNames();
            }
        }

        /// <summary>
        /// True once any machine other than NameParam.Empty is chosen; Load uses the same check to
        /// refuse browsing.
        /// </summary>
        public bool IsMachineSelected => SelectedMachine != NameParam.Empty;

        /// <summary>
        ///     selected machine
        /// </summary>
        public NameParam SelectedMachine
        {
            // Backed by a plain field rather than GetValue, so notifications are raised by hand
            // below.
            get => _selectedMachine;
            set
            {
                _selectedMachine = value;
                NotifyPropertyChanged(nameof(SelectedMachine));

                // Any machine change discards the old tree and starts again from one workplace
                // root marked load-on-demand.
                Items.Clear();
                Items.Add(new FileFolderSelectorItemViewModel(null, new FileFolderItem{ScreenName = ResHelper<Res>.Get("Common.Workplace"), IsRoot = true}) { IsLoadOnDemandEnabled = true });
                Items[0].Children.Clear();
                // Looked up by name in the client items; when nothing matches, such as the server
                // entry added when searching on the server, IsWindowsNode keeps its previous
                // value.
                ClientTreeItem item = _clientTreeItems?.FirstOrDefault(i => i.Name == value.Name);
                IsWindowsNode = item?.Type.IsWindowsAgent() ?? IsWindowsNode;

                NotifyPropertyChanged(nameof(IsMachineSelected), nameof(IsWindowsNode));
            }
        }

        public Control View { get; }

        #endregion

        /// <summary>
        /// Stores the client, tenant and grouping data before LoadServer runs, because selecting
        /// the first server cascades through LoadTenants and LoadMachinesNames, which read
        /// _serverGrp, _tenants and _tenantGrp.
        /// </summary>
        public void InitView(IEnumerable<string> folders, IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<Tenant.TenantItem> tenantItems,
            bool allowPlaceHolders, QueryType selectionMode, bool searchOnServer, bool isWindowsNode)
        {
            IsWindowsNode = isWindowsNode;
            _clientTreeItems = clientTreeItems;
            _tenants.Clear();

            foreach (Tenant.TenantItem tenantItem in tenantItems)
            {
                // Duplicate tenant ids are skipped, so the first name seen for an id wins.
                if (!_tenants.ContainsKey(tenantItem.Id))
                    _tenants.Add(tenantItem.Id, tenantItem.Name);
            }

            _server = clientTreeItems.Select(item => item.ServerName).Distinct().ToArray();
            _serverGrp = clientTreeItems.GroupBy(item => item.ServerName).ToArray();
            _tenantGrp = clientTreeItems.GroupBy(item => new Tuple<string, long?>(item.ServerName, item.TenantId)).ToArray();

            // Each distinct server is looked up in the settings; a single read-only server turns
            // write mode off.
            IsWriteMode = _server.All(s => _serviceSettings.Server[s].IsWriteMode);

            _searchOnServer = searchOnServer;

            // A null folder list leaves the current Folders untouched.
            if (folders != null)
                Folders.ReplaceRange(folders);

            AllowPlaceHolders = allowPlaceHolders;
            FileFolderMode = selectionMode;

            LoadServer();
        }

        /// <summary>
        /// Works from server names only and fills none of the tenant or client groupings.
        /// IsWindowsNode is set last, after the server selection cascade, so the caller's value
        /// overrides anything set on the way.
        /// </summary>
        public void InitView(IEnumerable<string> folders, IEnumerable<string> serverNames,
         bool allowPlaceHolders, QueryType selectionMode, bool searchOnServer, bool isWindowsNode)
        {            
            IsWriteMode = serverNames.All(s => _serviceSettings.Server[s].IsWriteMode);

            _searchOnServer = searchOnServer;

            if (folders != null)
                Folders.ReplaceRange(folders);

            AllowPlaceHolders = allowPlaceHolders;
            FileFolderMode = selectionMode;
            Servers.ReplaceRange(serverNames);
            NotifyPropertyChanged(nameof(IsServerVisible));

            if (Servers.Count > 0)
                SelectedServer = Servers.First();

            IsWindowsNode = isWindowsNode;
        }

        /// <summary>
        ///     creates the workplace root node
        /// </summary>
        private void AddRoot()
        {
            // Same reset as in the SelectedMachine setter, without changing the machine.
            Items.Clear();
            var root = new FileFolderSelectorItemViewModel(null, new FileFolderItem{ScreenName = ResHelper<Res>.Get("Common.Workplace"), IsRoot = true});
            root.IsLoadOnDemandEnabled = true;
            Items.Add(root);
            Items[0].Children.Clear();
        }

        /// <summary>
        /// Resets the tree and machine list. When not searching on the server and the server is not
        /// Azure, the clients of the matching server and tenant group are listed, and one is picked
        /// if it is the only one. On Azure the list stays empty. When searching on the server, the
        /// server itself is the single, selected entry.
        /// </summary>
        private void LoadMachinesNames()
        {
            AddRoot();
            Clients.Clear();

            if (!_searchOnServer)
            {
                if (!_serviceSettings.IsAzureEnvironment(SelectedServer))
                {
                    // No matching group gives a null sequence here.
                    Clients.ReplaceRange(_tenantGrp.FirstOrDefault(item => item.Key.Item1 == SelectedServer && item.Key.Item2 == SelectedTenantId)?.Select(item => item.NameParam));

                    if (Clients.Count == 1)
                        SelectedMachine = Clients.First();
                }
            }
            else
            {
                Clients.Add(new NameParam(SelectedServer, string.Empty));
                SelectedMachine = Clients.First();
            }
        }

        private void OnSelectedFoldersSelectionChanged(object obj)
        {
            // Keeps the single and multiple list selections apart: none clears both, one goes to
            // SelectedFolder, and several go to SelectedFolders with the text box cleared.
            if (obj is MapSelectorEventArgs)
            {
                var eventArgs = obj as MapSelectorEventArgs;

                if (eventArgs.SelectedItems.Count == 0)
                {
                    SelectedFolders.Clear();
                    SelectedFolder = null;
                }
                else if (eventArgs.SelectedItems.Count == 1)
                {
                    // Cleared before SelectedFolder is set, because that setter refreshes the
                    // delete command, which reads SelectedFolders.Count.
                    SelectedFolders.Clear();
                    SelectedFolder = eventArgs.SelectedItem as string;
                }
                else
                {
                    // Filled before SelectedFolder is nulled, so the delete command's refresh in
                    // that setter still sees a count above zero.
                    SelectedFolders.ReplaceRange(eventArgs.SelectedItems.Cast<string>());
                    SelectedFolder = null;
                    CurrentFolder = string.Empty;
                }
            }
        }

        /// <summary>
        /// Keeps the tree's multi-selection up to date from the added and removed deltas; only with
        /// exactly one item is it mirrored into SelectedTreeItem and so into CurrentFolder.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs)
            {
                var eventArgs = obj as MapSelectorEventArgs;

                SelectedTreeItems.AddRange(eventArgs.AddedItems.Cast<FileFolderSelectorItemViewModel>());
                SelectedTreeItems.RemoveRange(eventArgs.RemovedItems.Cast<FileFolderSelectorItemViewModel>());

                if (SelectedTreeItems.Count == 1)
                {
                    SelectedTreeItem = SelectedTreeItems.First();
                }
                else
                {
                    SelectedTreeItem = null;
                }
            }
        }

        /// <summary>
        /// Lists local CD-ROM, fixed and network drives under the root, dropping the last character
        /// of each name, so "C:\" becomes "C:". Only ready drives can expand. An error on one drive
        /// is caught and the loop goes on to the next.
        /// </summary>
        private void InitFromLocalMachine()
        {
            try
            {
                // Drives
                foreach (var driveInfo in DriveInfo.GetDrives())
                {
                    try
                    {
                        if (driveInfo.DriveType == DriveType.CDRom || driveInfo.DriveType == DriveType.Fixed || driveInfo.DriveType == DriveType.Network)
                        {
                            var drive = new FileFolderSelectorItemViewModel(Items[0], new FileFolderItem {FullFileName = driveInfo.Name.Remove(driveInfo.Name.Length - 1), ScreenName = driveInfo.Name.Remove(driveInfo.Name.Length - 1)}) {IsLoadOnDemandEnabled = driveInfo.IsReady};

                            if (driveInfo.DriveType == DriveType.Network)
                                drive.Item.Type = FileFolderType.Network;
                            else if (driveInfo.DriveType == DriveType.CDRom)
                                drive.Item.Type = FileFolderType.CdRom;
                            else if (driveInfo.DriveType == DriveType.Fixed)
                                drive.Item.Type = FileFolderType.Harddisk;

                            Items[0].Children.Add(drive);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Steps for the root level, yielded one task at a time. The steps after the first read
        /// error and folderItems, which the first step's callback sets, so they rely on being
        /// resumed only after the query task has finished.
        /// </summary>
        private IEnumerable<Task> InitTask(NameParam machineName)
        {
            BrowseClientResultError error = default;
            List<FileFolderItem> folderItems = null;
            
            // "ROOT" asks for the top level; names lose their backslashes, so "C:\" becomes "C:",
            // which LoadTask later extends with '\'.
            yield return _adminService.InvokeAsync<FileFolderQueryItem, FileFolderResult>

                (s => s.BeginGetClientFolders, 
                s => s.EndGetClientFolders, 
                new FileFolderQueryItem {QueryMode = FileFolderMode, MachineName = machineName, Path = "ROOT"},

                r =>
                {
                    if (r != null)
                    {
                        error = r.Error;

                        folderItems = r.FileFolderItems.Select(item =>
                            new FileFolderItem
                            {
                                ScreenName = item.Name.Trim('\\'),
                                FullFileName = item.Name.Trim('\\'),
                                HasSubFolder = item.HasSubFolders,
                                Type = item.Type
                            }).ToList();
                    }
                });

            // An ambiguous client clears the root's children, shows a message naming the machine
            // and ends the iterator.
            if (error == BrowseClientResultError.NotClearlyIdentifiable)
            {
                yield return _uiSync.Execute(() =>
                {
                    Items[0].Children.Clear();
                    Info = string.Format(ResHelper<Res>.Get("SelectFoldersDialog.ClientNotClearlyIdentifiable"), SelectedMachine.Name);
                });

                yield break;
            }

            yield return _uiSync.Execute(() =>
            {
                // No result or an empty result, including when the callback got null, counts as
                // not connected, and the root stops offering expansion.
                if (folderItems == null || folderItems.Count == 0)
                {
                    Info = string.Format(ResHelper<Res>.Get("SelectFoldersDialog.CantConnectToClient"), machineName.Name);
                    Items[0].IsLoadOnDemandEnabled = false;
                }
                else
                {
                    foreach (FileFolderItem folder in folderItems)
                    {
                        var node = new FileFolderSelectorItemViewModel(Items[0], folder) { IsLoadOnDemandEnabled = folder.HasSubFolder };
                        Items[0].Children.Add(node);
                    }
                }
            });
        }

        /// <summary>
        /// Steps for expanding a node below the root, in the same ordered pattern as InitTask. The
        /// query path is the node's path plus '\', so node "C:" is queried as "C:\".
        /// </summary>
        private IEnumerable<Task> LoadTask(FileFolderSelectorItemViewModel node)
        {
            BrowseClientResultError error = default;
            List<FileFolderItem> folderItems = null;

            yield return _adminService.InvokeAsync<FileFolderQueryItem, FileFolderResult>

                 (s => s.BeginGetClientFolders,
                 s => s.EndGetClientFolders, 
                 new FileFolderQueryItem { QueryMode = FileFolderMode, MachineName = SelectedMachine, Path = node.Item.FullFileName + '\\' },

                r =>
                {
                    if (r != null)
                    {
                        error = r.Error;

                        folderItems = r.FileFolderItems.Select (item => new FileFolderItem
                        {
                            ScreenName = item.Name,
                            FullFileName = item.Name,
                            HasSubFolder = item.HasSubFolders,
                            Type = item.Type
                        }).ToList();
                    }
                });

            // Any result other than Success clears the node's children and shows the
            // not-identifiable message.
            if (error != BrowseClientResultError.Success)
            {
                yield return _uiSync.Execute(() =>
                {
                    node.Children.Clear();
                    Info = string.Format(ResHelper<Res>.Get("SelectFoldersDialog.ClientNotClearlyIdentifiable"), SelectedMachine.Name);
                });

                yield break;
            }

            yield return _uiSync.Execute(() => 
            {
                node.Children.Clear();
                foreach (FileFolderItem folder in folderItems)
                {
                    // Child paths are rebuilt from the parent, so "C:" plus "Windows" becomes
                    // "C:\Windows".
                    folder.FullFileName = node.Item.FullFileName + '\\' + folder.ScreenName;
                    // New children take over the parent's check state, so a checked folder shows
                    // its loaded children as checked.
                    var folderItem = new FileFolderSelectorItemViewModel(node, folder) { IsLoadOnDemandEnabled = folder.HasSubFolder, IsChecked = node.IsChecked };
                    node.Children.Add(folderItem);
                }
            });
        }
        #region actions

        /// <summary>
        ///     cancel
        /// </summary>
        private void OnCancel(object obj)
        {
            // Cancels only the operation recorded last in _activeGuid and clears the busy flag.
            _adminService.Cancel(_activeGuid);
            IsBusy = false;
        }

        /// <summary>
        ///     node is expaned, fill the children
        /// </summary>
        private void Load(object obj)
        {
            // The old status text is cleared, and without a machine there is nothing to browse.
            Info = string.Empty;

            if (SelectedMachine == NameParam.Empty)
                return;

            FileFolderSelectorItemViewModel node = (obj as MapEventArgs)?.RadTreeViewItemDataContext as FileFolderSelectorItemViewModel;

            // The root uses InitTask's "ROOT" query; any other node uses its own path through
            // LoadTask.
            if (node.Item.IsRoot)
            {
                _adminService.InvokeAsync(InitTask(SelectedMachine), ref _activeGuid);
            }
            else
            {
                _adminService.InvokeAsync(LoadTask(node), ref _activeGuid);
            }
        }

        private void OnDeleteFolder(object obj)
        {
            // Keyboard-triggered calls act only on Space; calls from other sources pass through.
            if ((obj is MapKeyboardEventArgs) && (obj as MapKeyboardEventArgs)?.Key != Key.Space)
                return;

            // Removes the single selection and clears the text box, then removes any
            // multi-selection.
            if (SelectedFolder != null)
            {
                Folders.Remove(SelectedFolder);
                CurrentFolder = string.Empty;
            }

            Folders.RemoveRange(SelectedFolders);
            SelectedFolders.Clear();
        }

        /// <summary>
        ///     let the user edit an existing manual inserted path
        /// </summary>
        private void OnEditSelectedFolderValue(object obj)
        {
            // Replaces the selected entry with the typed text at the same position, so with [a, b,
            // c] and b selected, typing x gives [a, x, c].
            if (!string.IsNullOrEmpty(CurrentFolder))
            {
                string newValue = CurrentFolder;
                int index = Folders.IndexOf(SelectedFolder);

                Folders.Remove(SelectedFolder);
                Folders.Insert(index, newValue);

                CurrentFolder = string.Empty;
            }
        }

        /// <summary>
        ///     add the typed folder to the list
        /// </summary>
        private void OnAddManuallyTypedFolder(object obj)
        {
            // Keyboard-triggered calls act only on Space.
            if ((obj is MapKeyboardEventArgs) && (obj as MapKeyboardEventArgs)?.Key != Key.Space)
                return;

            if (IsPathValid == false)
                return;

            if (CurrentFolder.Length == 0)
                return;

            // A multi-selection in the tree adds every selected path without a duplicate check and
            // then empties the selection; otherwise the typed text is added only if it is not
            // already listed.
            if (SelectedTreeItems.Count > 1)
            {
                Folders.AddRange(SelectedTreeItems.Select(item => item.Item.FullFileName));
                SelectedTreeItems.Clear();
            }
            else if (Folders.All(file => file != CurrentFolder) && !string.IsNullOrEmpty(CurrentFolder))
            {
                Folders.Add(CurrentFolder);
            }
        }

        /// <summary>
        ///     exports all selected folders path into a text file
        /// </summary>
        private void OnExport(object o)
        {
            // The default file name is a resource format filled with the current date as
            // "_yyyy-MM-dd".
            _uiVisualizer.ShowSaveFileDialog(this, new FileDialogOptions
            {
                Title = ResHelper<Res>.Get("SelectFoldersDialog.ExportFolders"),
                FileName = string.Format(ResHelper<Res>.Get("SelectFoldersDialog.DefaultExportPath"), DateTime.Now.ToString("_yyyy-MM-dd")),
                DefaultExt = ".txt",
                Filter = ResHelper<Res>.Get("SelectFoldersDialog.strFileType") + @"(.txt)|*.txt"
            }, (stream, file, error) =>
            {
                try
                {
                    if (stream != null)
                    {
                        // Paths are written as UTF-8; an exception's message replaces the dialog
                        // error and is shown.
                        using (var sw = new StreamWriter(stream, Encoding.UTF8))
                            Export(sw);
                    }
                }
               catch (Exception e)
                {
                    error = e.Message;
                }

                if (!string.IsNullOrEmpty(error))
                    _uiVisualizer.ShowError(error);
            });
        }

        /// <summary>
        ///     imports folders from a text file
        /// </summary>
        private void OnImport(object o)
        {
            _uiVisualizer.ShowOpenFileDialog(this, new FileDialogOptions
            {
                Title = ResHelper<Res>.Get("SelectFoldersDialog.ImportFolders"),
                FileName = string.Empty,
                DefaultExt = ".txt",
                Filter = ResHelper<Res>.Get("SelectFoldersDialog.strFileType") + @"(.txt)|*.txt"
            }, (fi, error) =>
            {
                try
                {
                    if (fi != null)
                    {
                        // The reader detects the encoding from a byte order mark; an exception's
                        // message is shown as an error.
                        using (var sr = new StreamReader(fi.OpenRead(), true))
                            Import(sr);
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }

                if (!string.IsNullOrEmpty(error))
                    _uiVisualizer.ShowError(error);
            });
        }

        /// <summary>
        ///     exports all folders path into the stream
        /// </summary>
        private void Export(StreamWriter sw)
        {
            // Writes one path per line and always reports the count, even after an exception stops
            // the loop part way.
            int exportedCount = 0;

            try
            {
                if ((sw != null))
                {
                    foreach (string row in Folders)
                    {
                        sw.WriteLine(row);
                        exportedCount++;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                sw?.Close();
                string message = string.Format(ResHelper<Res>.Get("SelectFoldersDialog.FormatExportCount"), exportedCount);
                _uiVisualizer.ShowInformation(message);
            }
        }

        /// <summary>
        ///     imports all folders from the stream
        /// </summary>
        private void Import(StreamReader sr)
        {
            // Reads one path per line and stops at the end of the stream or at the first empty
            // line, so "a", "", "b" imports only "a". Paths already listed (exact ordinal match)
            // are skipped and not counted.
            int importedCount = 0;

            if (sr != null)
            {
                var line = sr.ReadLine();
                while (string.IsNullOrEmpty(line) == false)
                {
                    if (Folders.All(f => string.Compare(f, line, StringComparison.Ordinal) != 0))
                    {
                        Folders.Add(line);
                        importedCount++;
                    }

                    line = sr.ReadLine();
                }
            }

            string message = string.Format(ResHelper<Res>.Get("SelectFoldersDialog.FormatImportCount"), importedCount);
            _uiVisualizer.ShowInformation(message);
        }
        #endregion

        /// <summary>
        /// Selecting the first server sets off the tenant and machine cascade; visibility is
        /// re-raised afterwards because it depends on the new count.
        /// </summary>
        private void LoadServer()
        {
            Servers.ReplaceRange(_server);

            if (Servers.Any())
                SelectedServer = Servers.First();

            NotifyPropertyChanged(nameof(IsServerVisible));
        }

        /// <summary>
        /// For a non-Azure server, lists one entry per distinct tenant id in that server's group,
        /// with a null id looked up as 0 in _tenants. Selecting the first tenant reloads the
        /// machines through the SelectedTenantId setter. With no tenants, as on Azure, the machines
        /// are reloaded here directly, so each path resets them once.
        /// </summary>
        private void LoadTenants()
        {
            if (!_serviceSettings.IsAzureEnvironment(SelectedServer))
            {
                Tenants.ReplaceRange(_serverGrp?
                    .FirstOrDefault(item => item.Key == SelectedServer)
                    .DistinctBy(item => item.TenantId)
                    .Select(item => new KeyValuePair<long?, string>(item.TenantId, _tenants[item.TenantId ?? 0])));


                if (Tenants.Any())
                    SelectedTenantId = Tenants.First().Key;
            }
            else
                Tenants.Clear();

            if (!Tenants.Any())
                LoadMachinesNames();

            NotifyPropertyChanged(nameof(IsTenantVisible));
        }
    }
}
