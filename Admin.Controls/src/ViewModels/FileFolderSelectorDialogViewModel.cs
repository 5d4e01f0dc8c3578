/*
 * Lets the user pick a server, tenant and client machine, browse that machine's drives and folders
 * remotely, or pick a local file or folder through a system dialog, and exposes the chosen path.
 * Init stores tenant names and groups the client items, then LoadServer starts a chain of setters:
 * the first server loads its tenants, the first tenant loads its machines, and a lone machine
 * loads the root of its tree. Each browse step runs as an iterator of tasks through the admin
 * service, with _activeGuid shared so OnCancel can stop the current step. Tree changes are pushed
 * through the UI sync context. The manual-entry rule only takes effect while IsValid is being
 * read.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Exported as a non-shared MEF part, so every import gets a fresh instance with its own
    /// selection and tree state.
    /// </summary>
    [Export(typeof(IFileFolderSelectorDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FileFolderSelectorDialogViewModel : ViewDialogModelBase, IFileFolderSelectorDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IUISyncContext        _uiSync;

        private readonly IUIVisualizerService _uiVisualizerService;
        /// <summary>
        /// Passed by reference to every InvokeAsync call in Load and handed to Cancel by OnCancel;
        /// it starts as Guid.Empty.
        /// </summary>
        private          Guid                 _activeGuid = Guid.Empty;
        /// <summary>
        /// True only while the IsValid getter runs, so the process rule passes at any other time.
        /// </summary>
        private          bool                 _isValidating;
        private          string               _selectedServer;
        private          ClientItemSelectorType _type;
        /// <summary>
        /// Maps tenant id to display name, filled by Init; LoadTenants indexes it with each item's
        /// TenantId, so every non-null TenantId on a client item needs an entry here or the lookup
        /// throws.
        /// </summary>
        private          Dictionary<long, string> _tenants = new Dictionary<long, string>();
        private          NameParam            _selectedMachine;
        /// <summary>
        /// Client items grouped by (server name, tenant id), used by LoadMachinesNames to find the
        /// machines of the current selection.
        /// </summary>
        private          IEnumerable<IGrouping<Tuple<string, long?>, ClientTreeItem>> _tenantGrp;
        /// <summary>
        /// Client items grouped by server name, used by LoadTenants to find the tenants of the
        /// selected server.
        /// </summary>
        private          IEnumerable<IGrouping<string, ClientTreeItem>> _serverGrp;
        /// <summary>
        /// Distinct server names in the order they first appear in the client items.
        /// </summary>
        private          IEnumerable<string> _server;

        [ImportingConstructor]
        public FileFolderSelectorDialogViewModel(IUIVisualizerService       uiVisualizer,
                                                 IAdminServiceSettings       serviceSettings,
                                                 IAdminServiceProvider      adminService,
                                                 IUISyncContext             uiSync,
                                                 IUIVisualizerService uiVisualizerService)
        {
            Servers     = new ObservableCollectionEx<string>();
            Clients     = new ObservableCollectionEx<NameParam>();
            // Root is a synthetic node with IsRoot set and an empty path; Load recognises it by
            // IsRoot and queries the machine's drives through InitTask instead of a folder path.
            Root        = new FileFolderSelectorItemViewModel(null, new FileFolderItem {ScreenName = ResHelper<Res>.Get("Common.Workplace"), IsRoot = true, FullFileName = ""}) {IsLoadOnDemandEnabled = true};
            Tenants     = new ObservableCollectionEx<KeyValuePair<long?, string>>();
            _uiVisualizerService = uiVisualizerService;
            _adminService        = adminService;
            _serviceSettings     = serviceSettings;
            _uiSync              = uiSync;
            
            CancelCommand        = new DelegateCommand(OnCancel);
            // The parameter is either a tree node view model or a MapEventArgs carrying one, as
            // handled in Load.
            LoadChildrenCommand  = new DelegateCommand(Load);
            OpenFileDialogCommand = new DelegateCommand(OnOpenFileDialog);
            MarkAsNotLocal       = new DelegateCommand(o =>
                                                       {
                                                           IsLocal = false;
                                                       }
                                                      );
            
            // The rule fails only when validating, the type is Process, the name is non-empty and
            // it does not end in .exe; for example, during IsValid with type Process, a path
            // ending in .bat fails, while an empty name or any name outside IsValid passes.
            AddRule("ManualEntry", new ValidateRule("ProcessRule",
                                                          () => !_isValidating || _type != ClientItemSelectorType.Process || string.IsNullOrEmpty(SelectedFileName) || SelectedFileName.EndsWithI(".exe")));
            
            // The view is created once per instance and bound to this view model.
            View = new FileFolderSelectorDialog {DataContext = this};

           
        }

        public ICommand LoadChildrenCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand OpenFileDialogCommand { get; }

        public ICommand MarkAsNotLocal { get; }

        public ObservableCollectionEx<string> Servers { get; }

        public ObservableCollectionEx<NameParam> Clients { get; }

        public string SelectedServer
        {
            get { return _selectedServer; }
            set
            {
                // Only a changed value does anything; setting null stores it without reloading
                // tenants, so Tenants and Clients keep their previous content.
                if (value != _selectedServer)
                {
                    _selectedServer = value;
                    if (value != null)
                    {
                        // Tenants are reloaded before the change is announced, so the cascade into
                        // tenant and machine selection has already run when listeners see the new
                        // server.
                        LoadTenants();
                    }
                    NotifyPropertyChanged(nameof(SelectedServer));
                }
            }
        }

        public bool AllowManualyEntry
        {
            get { return GetValue<bool>(nameof(AllowManualyEntry)); }
            set { SetValue(nameof(AllowManualyEntry), value); }
        }

        public FileFolderSelectorItemViewModel Root { get; }

        public FileFolderSelectorItemViewModel SelectedItem
        {
            get { return GetValue<FileFolderSelectorItemViewModel>(nameof(SelectedItem)); }
            set
            {
                SetValue(nameof(SelectedItem), value);
                // Picking a tree node copies its full path into SelectedFileName; clearing the
                // selection gives an empty string rather than null.
                SelectedFileName = value?.Item?.FullFileName ?? string.Empty;
                IsLocal          = false;                                                 //wir wählen aus dem Client Lokales Laufwerk... damit nicht mehr :-(
            }
        }

        /// <summary>
        /// Ties SelectedFileName to the ProcessRule registered in the constructor, with its message
        /// taken from the resources.
        /// </summary>
        [RuleAttribute(typeof(Res), "FileFolderSelectorDialog.SelectProcess", "ProcessRule")]
        public string SelectedFileName
        {
            get { return GetValue<string>(nameof(SelectedFileName)); }
            set { SetValue(nameof(SelectedFileName), value); }
        }

        /// <summary>
        /// Plain auto-property without change notification; the file dialog callbacks set it to
        /// true, and tree selection or MarkAsNotLocal reset it.
        /// </summary>
        public bool IsLocal { get; set; }

        public bool IsBusy
        {
            get { return GetValue<bool>(nameof(IsBusy), false); }
            set { SetValue(nameof(IsBusy), value); }
        }

        public string Info
        {
            get { return GetValue<string>(nameof(Info), string.Empty); }
            set { SetValue(nameof(Info), value); }
        }

        public NameParam SelectedMachine
        {
            get { return _selectedMachine; }
            set
            {
                // There is no equality check, so assigning the same machine again still clears
                // Info and reloads the tree.
                Info             = string.Empty;
                _selectedMachine = value;
                NotifyPropertyChanged(nameof(SelectedMachine));
                Root.Children.Clear();

                Root.Children.Clear();
                // Load returns at once when the machine is null, leaving the tree empty; otherwise
                // the root node starts the drive query.
                Load(Root);
            }
        }

        public bool IsValid
        {
            get 
            {
                // The flag brackets the Validate call so the process rule only bites here, and it
                // is cleared again before returning.
                _isValidating = true;
                bool valid = Validate("ManualEntry");
                _isValidating = false;
                return valid;
            }
        }

        public System.Windows.Controls.Control View { get; }

        /// <summary>
        /// The server choice is only shown when there is more than one server.
        /// </summary>
        public bool IsServerVisible => Servers.Count > 1;

        /// <summary>
        /// This counts the known tenant names, not the Tenants list, and it hides the choice for
        /// servers in an Azure environment.
        /// </summary>
        public bool IsTenantVisible => _tenants?.Count > 1 && !_serviceSettings.IsAzureEnvironment(SelectedServer);

        public ObservableCollectionEx<KeyValuePair<long?, string>> Tenants { get;  }
        public long? SelectedTenantId
        {
            get { return GetValue<long?>(nameof(SelectedTenantId)); }
            set
            {
                // When both the old and the new value are null, a change notification is raised
                // explicitly in addition to the SetValue call.
                if (SelectedTenantId == null && value == null)
                {
                    SetValue(nameof(SelectedTenantId), value);
                    NotifyPropertyChanged(nameof(SelectedTenantId));
                }
                else
                {
                    SetValue(nameof(SelectedTenantId), value);
                }

                // Every assignment reloads the machine list, including one that does not change
                // the value.
                LoadMachinesNames();
            }
        }

        /// <summary>
        /// Must run before the dialog is used. LoadServer is called last because the setters it
        /// triggers read _tenants, the groupings and _type. For duplicate tenant ids the first name
        /// wins. The client items are materialised with ToArray, so later lookups do not enumerate
        /// the source again.
        /// </summary>
        public void Init(ClientItemSelectorType type, IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems, bool allowManualEntry)
        {
            _tenants.Clear();
            foreach (TenantItem t in tenantItems)
            {
                if (!_tenants.ContainsKey(t.Id))
                {
                    _tenants.Add(t.Id, t.Name);
                }
            }

            _server = clientTreeItems.Select(item => item.ServerName).Distinct().ToArray();
            _serverGrp = clientTreeItems.GroupBy(item => item.ServerName).ToArray();
            _tenantGrp = clientTreeItems.GroupBy(item => Tuple.Create(item.ServerName, item.TenantId)).ToArray();
            _type = type;
            AllowManualyEntry = allowManualEntry;
            LoadServer();
        }
        private void LoadMachinesNames()
        {
            // The tree and the machine list are emptied first, so a tenant change never shows
            // stale folders.
            Root.Children.Clear();
            Clients.Clear();

            // For an Azure environment no machines are listed, and the tree stays empty.
            if (!_serviceSettings.IsAzureEnvironment(SelectedServer))
            {
                // Matches both parts of the key; for example, server "S1" with SelectedTenantId
                // null picks the items of S1 whose TenantId is null.
                var tenantGroup = _tenantGrp.FirstOrDefault(item => item.Key.Item1 == SelectedServer && item.Key.Item2 == SelectedTenantId);
                var data = tenantGroup?.Select(item => item.NameParam).OrderBy(x => x.Name);
                Clients.ReplaceRange(data);
                // A single machine is selected automatically, and its setter then loads the root
                // of the tree.
                if (Clients.Count == 1)
                {
                    SelectedMachine = Clients.First();
                }
            }
        }

        private void OnOpenFileDialog(object obj)
        {
            // Folder type opens a folder picker, and every other type opens a file picker; either
            // callback stores the chosen full path and marks the selection as local.
            if (_type == ClientItemSelectorType.Folder)
            {
                _uiVisualizerService.ShowOpenFolderDialog(this, new FileDialogOptions {DefaultExt = _type == ClientItemSelectorType.Process ? ".exe" : null,Filter = _type == ClientItemSelectorType.Process ? "(*.exe)|*.exe" : null}, (fi, error) =>
                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                    SelectedFileName = fi.FullName;
                                                                                                                                                                                                                                    IsLocal = true;
                                                                                                                                                                                                                                });
            }
            else
            {
                // The .exe default extension and filter are only applied for the Process type.
                _uiVisualizerService.ShowOpenFileDialog(this, new FileDialogOptions {DefaultExt = _type == ClientItemSelectorType.Process ? ".exe" : null,Filter = _type == ClientItemSelectorType.Process ? "(*.exe)|*.exe" : null}, (fi, error) =>
                                                                                                                                                                                                                          {
                                                                                                                                                                                                                              SelectedFileName = fi.FullName;
                                                                                                                                                                                                                              IsLocal = true;
                                                                                                                                                                                                                          });
            }
        }

        private void OnCancel(object obj)
        {
            // Asks the admin service to stop the operation identified by _activeGuid, and clears
            // the busy flag at once rather than waiting for the completion callback.
            _adminService.Cancel(_activeGuid);
            IsBusy = false;
        }


        //Laedt alle Unterelemente / oder das RootElement
       private void Load(object obj)
       {
            // Without a machine there is nothing to browse, and IsBusy is left untouched.
            if (SelectedMachine == null)
            {
                return;
            }
            FileFolderSelectorItemViewModel node;
            // A node is passed directly by the SelectedMachine setter; a tree expand passes a
            // MapEventArgs whose data context is the node.
            if (obj is FileFolderSelectorItemViewModel)
            {
                node = obj as FileFolderSelectorItemViewModel;
            }
            else
            {
                node = (obj as MapEventArgs)?.RadTreeViewItemDataContext as FileFolderSelectorItemViewModel;
            }
            
            // IsBusy is cleared by the completion callback given to InvokeAsync.
            IsBusy = true;

            
            // The root node lists drives through InitTask; any other node lists its children
            // through LoadTask.
            if (node.Item.IsRoot)
            {
                _adminService.InvokeAsync(InitTask(SelectedMachine), ref _activeGuid, () => IsBusy = false);
                return;
            }
            _adminService.InvokeAsync(LoadTask(node), ref _activeGuid, () => IsBusy = false);
        }


        /// <summary>
        /// Runs as an iterator of tasks: the first task queries the path "ROOT" in PROCESS mode,
        /// and its callback stores the error and the entries in locals. The steps after that yield
        /// read those locals, so they rely on the driver resuming the iterator only once the query
        /// has finished. UI changes go through _uiSync.
        /// </summary>
        private IEnumerable<Task> InitTask(NameParam machineName)
        {
            BrowseClientResultError error = BrowseClientResultError.NONE;
            List<FileFolderItem> folders = new List<FileFolderItem>();
            yield return
                _adminService.InvokeAsync<FileFolderQueryItem, FileFolderResult>(a => a.BeginGetClientFolders, a => a.EndGetClientFolders,
                                                                                              new FileFolderQueryItem {QueryMode = QueryType.PROCESS, MachineName = machineName, Path = "ROOT" },
                                                                                              r =>
                                                                                              {
                                                                                                  if (r != null)
                                                                                                  {
                                                                                                      error   = r.Error;
                                                                                                      // Backslashes are trimmed from both ends of each
                                                                                                      // name, so "C:\" becomes "C:"; that becomes both the
                                                                                                      // label and the path, and LoadTask later appends "\"
                                                                                                      // to query it.
                                                                                                      folders = r.FileFolderItems.Select(item => new FileFolderItem
                                                                                                                                                 {
                                                                                                                                                     FullFileName = item.Name.Trim('\\'),
                                                                                                                                                     ScreenName   = item.Name.Trim('\\'),
                                                                                                                                                     HasSubFolder = item.HasSubFolders,
                                                                                                                                                     Type = item.Type
                                                                                                                                                 }).ToList();
                                                                                                  }
                                                                                              });
            // Any reported error empties the tree and shows the "not clearly identifiable" message
            // instead of drives.
            if (error != BrowseClientResultError.NONE)
            {
                yield return _uiSync.Execute(() =>
                                             {
                                                 Root.Children.Clear();
                                                 Info = string.Format(ResHelper<Res>.Get("SelectFoldersDialog.ClientNotClearlyIdentifiable"), SelectedMachine.Name);
                                             });
                yield break;
            }
            yield return _uiSync.Execute(() =>
                                         {
                                             Root.Children.Clear();
                                             foreach (FileFolderItem item in folders)
                                             {
                                                 // Nodes can be expanded only if the client reports
                                                 // subfolders, and in Drive mode never, since only a
                                                 // drive is to be chosen.
                                                 FileFolderSelectorItemViewModel node = new FileFolderSelectorItemViewModel(Root, item) {IsLoadOnDemandEnabled = item.HasSubFolder};
                                                 if (_type == ClientItemSelectorType.Drive)
                                                 {
                                                     node.IsLoadOnDemandEnabled = false;
                                                 }
                                                 Root.Children.Add(node);
                                             }

                                             // An empty answer counts as an unreachable client:
                                             // the message is shown and the root can no longer be
                                             // expanded.
                                             if (folders.Count == 0)
                                             {
                                                 Info                      = string.Format(ResHelper<Res>.Get("SelectFoldersDialog.CantConnectToClient"), SelectedMachine.Name);
                                                 Root.IsLoadOnDemandEnabled = false;
                                                 Root.Children.Clear();
                                             }

                                             // The first drive is selected automatically, which
                                             // sets SelectedFileName to its path and resets
                                             // IsLocal.
                                             if (Root.Children.Any())
                                             {
                                                 SelectedItem = Root.Children.First() as FileFolderSelectorItemViewModel;
                                             }
                                         });
        }

        /// <summary>
        /// Load the Sub FolderList
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private IEnumerable<Task> LoadTask(FileFolderSelectorItemViewModel node)
        {
             // Same pattern as InitTask, but for one node. Process mode queries processes, and all
             // other types query folders, using the node's path plus a trailing backslash; the
             // callback fills the locals read by the later steps.
             BrowseClientResultError error = BrowseClientResultError.NONE;
            List<FileFolderItem> folders = new List<FileFolderItem>();
            yield return
                _adminService.InvokeAsync<FileFolderQueryItem, FileFolderResult>(a => a.BeginGetClientFolders,a => a.EndGetClientFolders,
                                                                                              new FileFolderQueryItem
                                                                                              {
                                                                                                  QueryMode   = _type == ClientItemSelectorType.Process ? QueryType.PROCESS : QueryType.FOLDER,
                                                                                                  MachineName = SelectedMachine,
                                                                                                  Path        = node.Item.FullFileName + "\\"
                                                                                              },
                                                                                              r =>
                                                                                              {
                                                                                                  if (r != null)
                                                                                                  {
                                                                                                      error = r.Error;
                                                                                                      folders = r.FileFolderItems.Select(item =>
                                                                                                                                             new FileFolderItem
                                                                                                                                             {
                                                                                                                                                 FullFileName = item.Name,
                                                                                                                                                 ScreenName   = item.Name,
                                                                                                                                                 HasSubFolder = item.HasSubFolders,
                                                                                                                                                 Type = item.Type
                                                                                                                                             }).ToList();
                                                                                                  }
                                                                                              });
            // On error only this node's children are removed, and the message is shown.
            if (error != BrowseClientResultError.NONE)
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
                                             foreach (FileFolderItem item in folders)
                                             {
                                                 // Child names are used as returned and joined to the
                                                 // parent path; for example, parent "C:" and child
                                                 // "Windows" give "C:\Windows" when the separator is
                                                 // a backslash.
                                                 item.FullFileName                              = node.Item.FullFileName + Path.DirectorySeparatorChar + item.ScreenName;
                                                 FileFolderSelectorItemViewModel reportViewItem = new FileFolderSelectorItemViewModel(node, item) {IsLoadOnDemandEnabled = item.HasSubFolder};
                                                 node.Children.Add(reportViewItem);
                                             }
                                         });
        }

        private void LoadServer()
        {
            // Replaces the server list with the distinct names gathered in Init.
            Servers.ReplaceRange(_server);

            if (Servers.Any())
            {
                // Selecting the first server triggers LoadTenants and, through it, the machine
                // list.
                SelectedServer = Servers.First();
            }

            // The visibility depends on the new server count, so it is announced after the list
            // changes.
            NotifyPropertyChanged(nameof(IsServerVisible));
        }

        private void LoadTenants()
        {
            if (!_serviceSettings.IsAzureEnvironment(SelectedServer))
            {
                // One entry per distinct TenantId on the selected server; items without a tenant
                // give a null key with a null name. For example, items with tenants 5, 5 and null
                // give two entries: 5 with its stored name, and null.
                Tenants.ReplaceRange( _serverGrp.FirstOrDefault(item => item.Key == SelectedServer)?.DistinctBy(item => item.TenantId).Select(item => new KeyValuePair<long?, string>(item.TenantId, item.TenantId != null ? _tenants[item.TenantId.Value] : null)));

                if (Tenants.Any())
                {
                    // Selecting the first tenant, even a null key, triggers LoadMachinesNames; if
                    // no tenants were found the selection is not assigned, and the machine list is
                    // not refreshed here.
                    SelectedTenantId = Tenants.First().Key;
                }
            }
            else
            {
                // Azure servers have no tenant choice, so the list is emptied.
                Tenants.Clear();
            }
            // Tenant visibility depends on the server that is now selected, so it is re-announced
            // after every reload.
            NotifyPropertyChanged(nameof(IsTenantVisible));
        }
    }
}
