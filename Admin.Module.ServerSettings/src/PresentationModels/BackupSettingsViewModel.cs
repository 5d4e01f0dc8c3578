/*
 * Edits the backup settings of the servers selected in the client tree and handles backup folders,
 * the backup password and archive import. RefreshTask loads the settings from the connected
 * servers and keeps a baseline copy in _oldSettings. SetChangeModuleMessage and ApplyTask compare
 * that baseline with the edited Settings, so a refresh has to happen before a diff can be found.
 * Folder changes go through dialogs and are recorded as Deleted or Added flags on items in
 * Settings.BackupFolders. SelectedServerBackupFolders, filled from view selection events, decides
 * which folder commands can run. Password export and archive import each call the admin service
 * from dialog callbacks and set IsBusy around that work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Telerik.Windows.Controls;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using System.IO;
using System.Text;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// With a non-shared MEF part, each import gets its own instance, and the constructor builds a
    /// new BackupSettingsView for it.
    /// </summary>
    [Export(typeof(IBackupSettingsViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class BackupSettingsViewModel : ViewManageable, IBackupSettingsViewModel
    {

        public ICommand DeleteSelectedBackupFolderCommand { get; private set; }

        public ICommand EditBackupFolderCommand { get; private set; }

        public ICommand AddBackupFolderCommand { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }

        public ICommand ExportBackupPasswordCommand { get; private set; }

        public ICommand ImportBackupArchivesCommand { get; private set; }

        /// <summary>
        /// Baseline settings from the last successful refresh. It is null when the selection has no
        /// connected server, which turns off the unsaved-changes prompt.
        /// </summary>
        private ServerBackupSettingsItem _oldSettings;

        /// <summary>
        /// Set only in the refresh callback. It is true when the loaded settings have a null
        /// BackupFolder.
        /// </summary>
        public bool IsUndefBackupFolder
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        public ServerBackupSettingsItemViewModel Settings
        {
            get { return GetValue<ServerBackupSettingsItemViewModel>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Folders currently selected in the view, rebuilt by OnSelectionChanged. A count above
        /// zero enables delete, and a count of exactly one enables edit.
        /// </summary>
        private readonly ObservableCollectionEx<BackupFolderItemViewModel> _selectedServerBackupFolders;

        public ObservableCollectionEx<BackupFolderItemViewModel> SelectedServerBackupFolders
        {
            get { return _selectedServerBackupFolders; }
        }

        #region IViewManageable

        [ImportingConstructor]
        public BackupSettingsViewModel(IMessenger         messenger,
                                       IViewSaveProxy     saveProxy,
                                       IUIVisualizerService uiVisualizer,
                                       IAdminServiceSettings serviceSettings,
                                       IUISyncContext     uiSync,
                                       IAdminServiceProvider    adminService,
                                       IModuleContextService    moduleService,
                                       IAdminSettings        settings)
            : base(messenger,
                   saveProxy,
                   uiVisualizer,
                   serviceSettings,
                   adminService,
                   moduleService,
                   settings,
                   uiSync,
                   new BackupSettingsView())
        {
            // Apply and reject depend on IsWriteMode. The group and apply-all commands are wired,
            // but their can-execute predicates always return false.
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => false);
            ApplyAllCommand = new DelegateCommand(OnApplyAll, o => false);
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
            DeleteSelectedBackupFolderCommand = new DelegateCommand(OnDeleteSelectedBackupJobFolder, o => SelectedServerBackupFolders.Count > 0);
            EditBackupFolderCommand = new DelegateCommand(OnEditBackupFolder, o => SelectedServerBackupFolders.Count == 1);
            AddBackupFolderCommand = new DelegateCommand(OnAddBackupFolder);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            // Export needs exactly one server name on the current tree item, because the password
            // is requested from ServerNames.First().
            ExportBackupPasswordCommand = new DelegateCommand(ExportBackupPassword, o => CurrentTreeItem != null && CurrentTreeItem.ServerNames.Count == 1 && IsWriteMode);
            ImportBackupArchivesCommand = new DelegateCommand(OnImportBackupArchives, o => IsWriteMode);

            // Settings starts as an empty item until RefreshTask replaces it. DataContext is set
            // only after the commands and Settings exist.
            Settings = new ServerBackupSettingsItemViewModel(new ServerBackupSettingsItem());
            View.DataContext = this;
        }

        #endregion

        /// <summary>
        /// The message is cleared first, so a stale prompt never survives. It is set again only
        /// when a baseline exists, write mode is on, and CreateDiff returns a non-null difference.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            _moduleService.ChangeModuleMessage = string.Empty;

            if (_oldSettings != null && IsWriteMode)
            {
                var diff = ObjectComparer.CreateDiff(_oldSettings, Settings.ServerBackupSettingsItem);
                if (diff != null)
                {
                    _moduleService.ChangeModuleMessage = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.MsgTextSaveSettings");
                }
            }
        }

        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            base.ApplyClientTreeSelection(e);

            // Raised after the base class handles the tree selection, so bindings read IsWriteMode
            // again for the new node.
            NotifyPropertyChanged("IsWriteMode");
        }

        protected override bool IsSelectionValid
        {
            // The selection counts as valid when at least one selected server is also connected.
            get { return SelectedAndConnectedServers.Any(); }
        }

        /// <summary>
        /// Yields tasks for the base refresh logic. With a valid selection, it fetches settings
        /// from all selected connected servers. A null result leaves the previous Settings and
        /// baseline untouched. Without a valid selection, it runs on the UI context to drop the
        /// baseline, show default settings and clear ConflictingItems.
        /// </summary>
        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                yield return _adminService.InvokeAsync<List<string>, ServerBackupSettingsItem>(f => f.BeginGetBackupServerSettings, f => f.EndGetBackupServerSettings,
                                                        SelectedAndConnectedServers,
                                                        (r) =>
                                                        {
                                                            if (r != null)
                                                            {
                                                                // The baseline is built as a new
                                                                // ServerBackupSettingsItem from r, while the view
                                                                // model below wraps r itself.
                                                                _oldSettings = new ServerBackupSettingsItem(r);
                                                                Settings = new ServerBackupSettingsItemViewModel(r);
                                                                IsUndefBackupFolder = Settings.ServerBackupSettingsItem.BackupFolder == null;
                                                            }
                                                        });
            }
            else
            {
                yield return _uiSync.Execute(() =>
                {
                    _oldSettings = null;
                    Settings = new ServerBackupSettingsItemViewModel(ServerBackupSettingsItem.GetDefault(true));
                    ConflictingItems.Clear();
                });
            }
        }

        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            // abort starts true and is read only after the yielded validation task. If that task
            // never sets it, apply stops instead of sending unchecked settings.
            bool abort = true;
            yield return _uiSync.Execute(() =>
            {
                abort = !Settings.IsValid();
            });

            if (abort)
                yield break;

            // Every apply type except ApplyDiff sends the full item.
            object settings = null;
            // Other types send the full item; ApplyDiff sends only the diff from the baseline, and
            // a null diff sends nothing.
            if (applyType != ApplyType.ApplyDiff)
                settings = Settings.ServerBackupSettingsItem;
            else
                settings = ObjectComparer.CreateDiff(_oldSettings, Settings.ServerBackupSettingsItem);

            // When ApplyDiff finds no difference, no server call is made.
            if (settings != null)
            {
                // The call targets every server name of the current tree item. OnReject(null) runs
                // as the completion callback.
                yield return _adminService.InvokeAsync(f => f.BeginApplyBackupServerSettings, f => f.EndApplyBackupServerSettings,
                                                        new ServerSettingsContainer<ServerBackupSettingsItem>
                                                        {
                                                            ServerNames = CurrentTreeItem.ServerNames,
                                                            Param = settings as ServerBackupSettingsItem
                                                        },
                                                        () => OnReject(null));
            }
        }

        /// <summary>
        /// On Yes, each selected folder is only flagged Deleted. The items stay in
        /// Settings.BackupFolders with the flag set.
        /// </summary>
        private void OnDeleteSelectedBackupJobFolder(object obj)
        {
            _uiVisualizer.ShowYesNo(ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question,
                                          (a) =>
                                          {
                                              if (a == CustomDialogResults.Yes)
                                              {
                                                  foreach (BackupFolderItemViewModel item in SelectedServerBackupFolders)
                                                      item.Deleted = true;
                                              }
                                          });
        }


        /// <summary>
        /// An edit is recorded as a delete plus an add. The selected folder is flagged Deleted, and
        /// a new item carrying the dialog's Active and Folder values is appended with Added = true.
        /// </summary>
        private void OnEditBackupFolder(object obj)
        {
            var folder = SelectedServerBackupFolders.SingleOrDefault();
            // active falls back to false when no single folder is selected.
            var active = folder?.IsEnabled ?? false;
            _uiVisualizer.ShowDialogModel<IBackupFolderDialogViewModel>(
                this, new DialogOptions
                {
                    Init = o => (o as IBackupFolderDialogViewModel)?.UpdateView(active, SelectedServerBackupFolders.SingleOrDefault()?.FolderName, CurrentTreeItem.SelectedWindowsClients, CurrentTreeItem.ReadTenants()),
                    Click = (o, b) =>
                    {
                        // Non-commit buttons return true at once. On commit, the callback returns
                        // the dialog's validation result.
                        if (!b.IsCommit()) return true;
                        IBackupFolderDialogViewModel m = o as IBackupFolderDialogViewModel;
                        var valid = m.IsValid();

                        if (valid)
                        {
                            // First() relies on the command's can-execute rule that exactly one
                            // folder is selected.
                            SelectedServerBackupFolders.First().Deleted = true;
                            Settings.BackupFolders.Add(new BackupFolderItemViewModel(new BackupFolderItem { IsEnabled = m.Active, FolderName = m.Folder, Added = true }));
                        }
                        return valid;
                    },
                    Title = ResHelper<Res>.Get("BackupSettingsView.EditBackupFolder")
                });
        }

        /// <summary>
        /// Adding first validates the dialog, then checks the path on the server through
        /// CheckPathTask. Only after that finishes is the folder appended, and only if no existing
        /// folder name matches ignoring case. For example, "D:\Backup" and "d:\backup" count as the
        /// same folder, so the second one is not added.
        /// </summary>
        private void OnAddBackupFolder(object obj)
        {
            _uiVisualizer.ShowDialogModel<IBackupFolderDialogViewModel>(
                this, new DialogOptions
                {
                    Init = o => (o as IBackupFolderDialogViewModel)?.UpdateView(true, string.Empty, CurrentTreeItem.SelectedWindowsClients, CurrentTreeItem.ReadTenants()),
                    Click = (o, b) =>
                    {
                        if (!b.IsCommit()) return true;
                        IBackupFolderDialogViewModel m = o as IBackupFolderDialogViewModel;
                        // valid is true only when o is the dialog interface and its IsValid
                        // succeeds.
                        var valid = o is IBackupFolderDialogViewModel && m.IsValid();

                        if (valid)
                        {
                            IBackupFolderDialogViewModel v = o as IBackupFolderDialogViewModel;
                            // IsBusy stays set until the completion callback below runs after the
                            // path check.
                            IsBusy = true;
                            _adminService.InvokeAsync(CheckPathTask((o as IBackupFolderDialogViewModel)?.Folder),
                                   () =>
                                   {
                                       if (Settings.BackupFolders.Find(item => string.Equals(item.FolderName, v.Folder, StringComparison.OrdinalIgnoreCase)) == null)
                                           Settings.BackupFolders.Add(new BackupFolderItemViewModel(new BackupFolderItem {IsEnabled = m.Active, FolderName = v.Folder, Added = true}));

                                       IsBusy = false;
                                   });
                        }
                        return valid;
                    },
                    Title = ResHelper<Res>.Get("BackupSettingsView.AddBackupFolder")
                });
        }

        /// <summary>
        /// Only MapSelectorEventArgs rebuilds the selection. Any other argument leaves the
        /// selection as it is, but the three command states are refreshed either way.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs)
            {
                MapSelectorEventArgs p = obj as MapSelectorEventArgs;
                SelectedServerBackupFolders.Clear();
                foreach (BackupFolderItemViewModel item in p.SelectedItems.Cast<BackupFolderItemViewModel>())
                {
                    SelectedServerBackupFolders.Add(item);
                }
            }
            DeleteSelectedBackupFolderCommand.RaiseCanExecuteChanged();
            EditBackupFolderCommand.RaiseCanExecuteChanged();
            ImportBackupArchivesCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A save dialog for a .pwd file hands back a stream, a file and an error text. An error is
        /// shown and ends the export. With a stream, the password is requested from the first
        /// server name and written as UTF-8.
        /// </summary>
        private void ExportBackupPassword(object obj)
        {
            _uiVisualizer.ShowSaveFileDialog(this, new FileDialogOptions
            {
                Title = ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources.Res>.Get("BackupSettingsView.ExportBackupPassword"),
                DefaultExt = ".pwd",
                Filter = "(.pwd)|*.pwd",
            },
            (stream, file, error) =>
            {
                if (!string.IsNullOrEmpty(error))
                {
                    _uiVisualizer.ShowError(error);
                    return;
                }

                if (stream != null)
                {
                    IsBusy = true;
                    _adminService.InvokeAsync<string, string>(f => f.BeginGetBackupPassword,
                        f => f.EndGetBackupPassword,
                        CurrentTreeItem.ServerNames.First(),
                        (p) =>
                        {
                            try
                            {
                                // Disposing the StreamWriter also closes the stream that the
                                // dialog supplied.
                                using (StreamWriter sw = new StreamWriter(stream, Encoding.UTF8))
                                {
                                    sw.Write(p);
                                }
                            }
                            catch (Exception exc)
                            {
                                // A write failure is turned into the error text, so it goes
                                // through the same display path as a dialog error.
                                error = exc.Message;
                            }


                            if (!string.IsNullOrEmpty(error))
                            {
                                _uiVisualizer.ShowError(error);
                            }

                            // IsBusy is reset whether or not the write succeeded.
                            IsBusy = false;
                        });
                }
            });
        }

        private void OnImportBackupArchives(object obj)
        {
            // This is true when there is no tree item, or the node is a Windows, Standard or
            // MainMms node. It is passed as the last InitView argument.
            bool isWindowsOrMainMmsNode = CurrentTreeItem == null ||
                                          CurrentTreeItem.Current.Type.IsWindowsNode() ||
                                          CurrentTreeItem.Current.Type.Equals(TabNetgroup.NetgroupType.Standard) ||
                                          CurrentTreeItem.Current.Type.Equals(TabNetgroup.NetgroupType.MainMms);

            // Keeps the servers that report the MMS capability. Where is deferred, so the
            // capability check runs when Init enumerates the list.
            IEnumerable<string> serverNames = (CurrentTreeItem?.ServerNames ?? Enumerable.Empty<string>()).Where(
                server => _serviceSettings.HasCapabilities(server, Capabilities.MMS));

            _uiVisualizer.ShowDialogModel<ISelectFoldersDialogViewModel>(this,
                new DialogOptions
                {
                    IsGlobalScrollViewerEnabled = false,
                    AllowResize = true,
                    Title = ResHelper<Res>.Get("BackupSettingsView.ImportBackupArchives"),
                    Click = (o, b) =>
                    {
                        // A commit always returns true, even with no folders chosen. Import starts
                        // only when at least one folder is selected, using a list copy and the
                        // server picked in the dialog.
                        if (!b.IsCommit()) return true;

                        // The dialog object is cast to the concrete SelectFoldersDialogViewModel
                        // to read Folders and SelectedServer.
                        SelectFoldersDialogViewModel s = o as SelectFoldersDialogViewModel;
                        if (s.Folders.Count > 0)
                        {
                            Import(s.Folders.ToList(), s.SelectedServer);
                        }

                        return true;
                    },
                    Init = o => (o as ISelectFoldersDialogViewModel)?.InitView(new List<string>(),
                                                                      (CurrentTreeItem?.ServerNames ?? Enumerable.Empty<string>()).Where(server => serverNames.Contains(server)),
                                                                      false,
                                                                      QueryType.None,
                                                                      true,
                                                                      isWindowsOrMainMmsNode),

                });
        }

        /// <summary>
        /// Asks the first server whether the path holds archives, and the callback stores the
        /// answer in import. import is read only after that task, so the yes/no prompt follows the
        /// server's answer. On Yes, that single path is imported on the same server.
        /// </summary>
        private IEnumerable<Task> CheckPathTask(string path)
        {
            bool import = false;
            yield return _adminService.InvokeAsync<ItemPair<string, string>, bool>(f => f.BeginCheckPathForArchive, f => f.EndCheckPathForArchive, new ItemPair<string, string>(CurrentTreeItem.ServerNames.First(), path), r => import = r);
            if (import)
            {
                yield return _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("BackupSettingsView.AskImportOldBackups"), CustomDialogIcons.Question,
                    a => { if (a == CustomDialogResults.Yes) Import(new List<string> { path }, CurrentTreeItem.ServerNames.First()); });
            }
        }

        /// <summary>
        /// A password dialog collects the archive password. An invalid password returns false from
        /// Click, while a non-commit button returns true.
        /// </summary>
        private void Import(List<string> folders, string serverName)
        {
            _uiVisualizer.ShowDialogModel<IGetBackupPasswordDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("GetBackupPasswordDialog.Title"),
                Click = (o2, b2) =>
                {
                    if (!b2.IsCommit()) return true;
                    var passwordDialog = o2 as GetBackupPasswordDialogViewModel;
                    if (!passwordDialog.IsValid()) return false;
                    IsBusy = true;
                    // The InvokeAsync result is not awaited here. The information message is shown
                    // and IsBusy is reset right after the call is started, not when the import
                    // ends.
                    _adminService.InvokeAsync(f => f.BeginImportBackupArchives, f => f.EndImportBackupArchives,
                        new ImportBackupArchivesParam
                        {
                            Paths = folders,
                            Password = passwordDialog.Password,
                            ServerName = serverName
                        });
                    _uiVisualizer.ShowInformation(ResHelper<Res>.Get("BackupSettingsView.BackupImportRunning"));
                    IsBusy = false;

                    return true;
                }
            });
        }
    }
}
