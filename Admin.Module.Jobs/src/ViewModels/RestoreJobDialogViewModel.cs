/*
 * Sets up a restore of a backup: it loads the archive's file tree from the admin service, shows it
 * as a tree of checkable folders and files, and writes the ticked files into the restore job. Init
 * hands InitDataTask to the admin service. InitDataTask first fetches the archive entries, then on
 * the UI context builds the tree through AddItems and restores the earlier tick state. The entry
 * list and the RestoreJob view model are shared by that load, the SelectedRestoreMode setter and
 * SetFileNames, so the mode and checkbox handlers expect Init to have finished. The target path is
 * picked in a separate folder selector dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabRestorejob;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
	/// <summary>
	/// Because the MEF export is NonShared, each import gets a new instance, so every dialog keeps
	/// its own tree and job state.
	/// </summary>
	[Export(typeof (IRestoreJobDialogViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class RestoreJobDialogViewModel : ValidationViewModel, IRestoreJobDialogViewModel
	{
		public Control View { get; private set; }
		public ICommand GetTargetPathCommand { get; private set; }
		public ICommand CheckedCommand { get; private set; }
		public bool IsBusy
		{
			get { return GetValue<bool>("IsBusy"); }
			set { SetValue("IsBusy", value); }
		}

		public bool IsWriteMode
		{
			get { return GetValue("IsWriteMode", true); }
			set { SetValue("IsWriteMode", value); }
		}

		public int SelectedTabIndex
		{
			get { return GetValue("SelectedTabIndex", 0); }
			set { SetValue("SelectedTabIndex", value); }
		}
		public bool RestoreToOldPath
		{
			get { return GetValue("RestoreToOldPath", true); }
			set
			{
				SetValue("RestoreToOldPath", value);
				// An empty RestorePath is what marks a restore to the original locations, and
				// InitDataTask reads the flag back from that emptiness when it loads.
				if(value) RestoreJob.RestorePath = string.Empty;
			}
		}

		private readonly ObservableCollectionEx<FileFolderSelectorItemViewModel> _items =
			new ObservableCollectionEx<FileFolderSelectorItemViewModel>();

		public RestoreJobViewModel RestoreJob
		{
			get { return GetValue<RestoreJobViewModel>("RestoreJob", null); }
			private set { SetValue("RestoreJob", value); }
		}

		/// <summary>
		/// Exposes the same object as RestoreJob; AddFiles and SetFileNames reach the job through
		/// it.
		/// </summary>
		public RestoreJobViewModel RestoreJobViewModel
		{
			get { return RestoreJob; }
		}
        
        /// <summary>
        /// Holds the flat entry list from the service and stays null until the fetch in
        /// InitDataTask completes; the All branch of SelectedRestoreMode reads it.
        /// </summary>
        private List<BackupArchiveEntryItem> _archiveEntryItems;

        public enum TimeChangedMode
        {
			OnlyOlder, OlderAndYounger
        }

	    public enum RestoreMode
	    {
		    Undef, All, OnlySelected
	    }

	    private BackupItem _backupJob;

	    private ClientTreeItem _targetClient;
		[ImportingConstructor]
		public RestoreJobDialogViewModel(IUIVisualizerService visualizer, IAdminServiceProvider adminService
			,IUISyncContext uiSync, IAdminServiceSettings serviceSettings, IAdminSettings settings)
		{
			_uiVisualizer = visualizer;
			_serviceSettings = serviceSettings;
			_adminService = adminService;
			_uiSync = uiSync;
			_settings = settings;

			GetTargetPathCommand = new DelegateCommand(OnGetTargetPath);
			CheckedCommand = new DelegateCommand(SetFileNames);
	        // The view is created here and bound to this instance, so it exists before Init loads
	        // any data.
	        View = new RestoreJobDialog();
			View.DataContext = this;
		}


        private RestoreMode _selectedRestoreMode;
        public RestoreMode SelectedRestoreMode
        {
			get { return _selectedRestoreMode; }
			set
			{
				if (value != _selectedRestoreMode)
				{
					// Choosing All ticks every top-level node and replaces RestoreFiles with one
					// entry per distinct archive DbId, each with an empty FileName. For example,
					// entries with DbIds 5, 5 and 7 give two entries, (5, "") and (7, ""). Empty
					// names are what InitDataTask later reads as the All mode. Choosing
					// OnlySelected leaves RestoreFiles untouched; SetFileNames rebuilds it.
					if (value == RestoreMode.All)
					{
						foreach (var item in Items)
						{
							item.IsChecked = true;
						}

					    RestoreJob.RestoreFiles.Clear();
					    RestoreJob.RestoreFiles.AddRange(_archiveEntryItems.Distinct((a, b) => a.DbId == b.DbId).Select(
					        o => new RestoreFile()
					        {
					            DBID = o.DbId, 
                                FileName = string.Empty
                            }
					    ));
					}
					_selectedRestoreMode = value;
					NotifyPropertyChanged("SelectedRestoreMode");
				}
			}
		}
        public ObservableCollectionEx<FileFolderSelectorItemViewModel> Items
        {
            get
            {
		        return _items;
	        }
        }

        /// <summary>
        /// Searches one level for an exact FullFileName match and ticks it, stopping at that level.
        /// With no match there, it recurses into the children of every node on that level. A name
        /// found nowhere ticks nothing.
        /// </summary>
        private void CheckItem(IEnumerable<FileFolderSelectorItemViewModel> items,string fullFileName)
        {
            foreach (var item in items)
            {
                if (item.Item.FullFileName == fullFileName)
                {
                    item.IsChecked = true;
                    return;
                }
            }
            foreach (var item in items)
            {
                CheckItem(item.Children.Cast<FileFolderSelectorItemViewModel>(), fullFileName);
            }
        }
        private readonly IUIVisualizerService _uiVisualizer;
		private readonly IAdminServiceProvider _adminService;
		private readonly IAdminServiceSettings _serviceSettings;
		private readonly IUISyncContext _uiSync;
		private readonly IAdminSettings _settings;

        public void Init(BackupItem backupJob, RestoreJobViewModel restoreJob, ClientTreeItem targetClient)
        {
            // IsBusy is cleared by the completion callback passed with the load task.
            IsBusy = true;
            _adminService.InvokeAsync(InitDataTask(backupJob, restoreJob, targetClient), () => IsBusy = false);
        }

	    /// <summary>
	    /// Opens a folder selector limited to the target client. On commit the chosen path gets a
	    /// trailing backslash when it lacks one, so "D:\Data" is stored as "D:\Data\".
	    /// </summary>
	    private void OnGetTargetPath(object obj)
	    {
		    _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(this, new DialogOptions()
		    {
			    Init = o => (o as FileFolderSelectorDialogViewModel).Init(ClientItemSelectorType.Undef,new[] { _targetClient }, new TenantItem[0], true), 
			    Click = (o, b) =>
			    {
				    // User did not click on the OK button, so don't bother
				    if (!b.IsCommit()) return true;

				    var context = o as FileFolderSelectorDialogViewModel;
				    RestoreJob.RestorePath = context.SelectedFileName;
				    if (!RestoreJob.RestorePath.EndsWith("\\")) RestoreJob.RestorePath += "\\";

				    return true;
			    }, 
			    Title = ResHelper<Res>.Get("RestoreJobDialog.ChooseTargetPath")
		    });
	    }

		public bool IsValid()
		{
			// On a failed validation, SelectedTabIndex is set to 1 so the dialog switches to that
			// tab.
			var result = Validate("TargetPath","JobName");
			if (!result) SelectedTabIndex = 1;
			return result;
		}

		/// <summary>
		/// Yields its steps one after another. The tree-building step reads _archiveEntryItems, so
		/// it depends on the fetch callback having run first.
		/// </summary>
		private IEnumerable<Task> InitDataTask(BackupItem backupJob, RestoreJobViewModel restoreJob, ClientTreeItem targetClient)
		{
		    _targetClient = targetClient;

            int? dbid = null;
			string machine = null;
			string server = null;
            // With no existing restore job, a new one is built from the backup, using the default
            // options, JobID 0 and a name formatted from a resource string with the backup's job
            // name.
            if (restoreJob == null && backupJob != null)
            {
                _backupJob = backupJob;

                dbid = backupJob.DbId;
                machine = backupJob.MachineName;
				server = backupJob.ServerName;
				RestoreJob = new RestoreJobViewModel(_settings, new RestoreJobItem
				{
					MachineName = backupJob.MachineName,
					Options = Options.OverwriteOlderFiles | Options.CreateFolderStructure | Options.SkipFilesWithFolderInOldPath | Options.InformOfSpaceConflict,
					JobID = 0,
					BackupId = backupJob.DbId,
					Result = Result.Null,
                    JobName = string.Format(ResHelper<Res>.Get("RestoreJobDialog.DefaultName"), backupJob.JobName),
					ServerName = backupJob.ServerName
				} );
				  
            }
            else
            {
                RestoreJob = restoreJob;
            }

			// _backupJob is set only in the branch above, so for an existing restore job the
			// machine, server and backup id come from that job.
			if(_backupJob == null && RestoreJob != null)
			{
				dbid = RestoreJob.DbId;
				machine = RestoreJob.MachineName;
				server = RestoreJob.ServerName;
			}

			yield return _adminService.InvokeAsync<BackupArchiveFileTreeParam, List<BackupArchiveEntryItem>>(s => s.BeginGetBackupArchiveFileTree,
                s => s.EndGetBackupArchiveFileTree, 
		        new BackupArchiveFileTreeParam(machine, dbid.Value,  "ROOT", server), 
                r => _archiveEntryItems = r);
           

            yield return _uiSync.Execute(() =>
            {
	            var items = new List<FileFolderSelectorItemViewModel>();
                // Folder entries, whose FileName ends with the separator, are added first.
                // AddItems types a newly created node from the entry being processed, so a folder
                // first reached through a file entry would otherwise be typed as a File.
                var folderItems = _archiveEntryItems.Where(item => item.FileName.EndsWith(Path.DirectorySeparatorChar.ToString()));
                AddItems(folderItems, items);
                AddItems(_archiveEntryItems.Except(folderItems), items);
                // The job counts as All when every RestoreFile has an empty name, which includes
                // an empty list, or when the number of File nodes equals the number of
                // RestoreFiles. For example, a tree with three files and a job listing three files
                // selects All. Otherwise the listed files are ticked one by one.
                if (RestoreJob.RestoreFiles.All(file => string.IsNullOrEmpty(file.FileName)) ||
                        items.Count(item =>
                            item.Item.Type != FileFolderType.Child && item.Item.Type != FileFolderType.ChildFolders
                            && !item.Item.IsRoot && item.Item.Type != FileFolderType.Folder &&
                            item.Item.Type != FileFolderType.Undef)
                        == RestoreJob.RestoreFiles.Count)
                {
                    SelectedRestoreMode = RestoreMode.All;
                    foreach (var item in Items)
                    {
                        item.IsChecked = true;
                    }
                }
                else
                {
                    SelectedRestoreMode = RestoreMode.OnlySelected;
                    foreach (var f in RestoreJob.RestoreFiles)
                    {
                        CheckItem(Items,f.FileName);
                    }
                }
                RestoreToOldPath = string.IsNullOrEmpty(RestoreJob.RestorePath);
	        });
        }

        /// <summary>
        /// Each entry's Folder and FileName are joined and split on the separator, and a node is
        /// created for every path prefix not already in the list. Folder "C:\Data" with FileName
        /// "a.txt" yields "C:", "C:\Data" and "C:\Data\a.txt", each linked to the node of the
        /// prefix before it.
        /// </summary>
        private void AddItems(IEnumerable<BackupArchiveEntryItem> items,List<FileFolderSelectorItemViewModel> list)
        {
            foreach (var archiveEntry in items)
	        {
                string[] folders = (archiveEntry.Folder + Path.DirectorySeparatorChar + archiveEntry.FileName)
               .Split(new[] { Path.DirectorySeparatorChar },StringSplitOptions.RemoveEmptyEntries);

		        for (int i = 0; i < folders.Length; i++)
		        {
			        string item = folders[i];
					if (!list.Any(f => f.Item.FullFileName == folders.Take(i + 1).Join(Path.DirectorySeparatorChar.ToString(), false)))
			        {
				        FileFolderSelectorItemViewModel parent = null;
				        var id = folders.Take(i).Join(Path.DirectorySeparatorChar.ToString(), false);
				        if (list.Any(f => f.Item.FullFileName == id))
				        {
					        parent = list.First(f => f.Item.FullFileName == id);
				        }

				        var fileName = id + (id.Any() ? Path.DirectorySeparatorChar.ToString() : "") + item;
				        // A segment ending in ":" becomes ChildFolders. Other segments are Folder
				        // only when the current entry is a folder entry; everything else is a File
				        // with load on demand turned off.
				        var folder = !item.EndsWith(":") && archiveEntry.FileName.EndsWith(Path.DirectorySeparatorChar.ToString());
				        var newItem = new FileFolderSelectorItemViewModel(parent,
						        new FileFolderItem { FullFileName = fileName, ScreenName = item }) { IsExpanded = folder };

				        if (item.EndsWith(":")) newItem.Item.Type = FileFolderType.ChildFolders;
				        else if (folder) newItem.Item.Type = FileFolderType.Folder;
				        else
				        {
					        newItem.Item.Type = FileFolderType.File;
					        newItem.IsLoadOnDemandEnabled = false;
				        }

				        if (parent == null)
				        {
					        // A top-level "ROOT" node is left out of Items but still goes into the
					        // list, so later prefix lookups can find it.
					        if (newItem.Item.ScreenName != "ROOT") Items.Add(newItem);
						}
				        else parent.Children.Add(newItem);
				        // The node keeps the DbId of the entry that first created it; AddFiles
				        // parses it back into RestoreFile.DBID.
				        newItem.AdditionalData = archiveEntry.DbId;
				        list.Add(newItem);
			        }
		        }
	        }
		}

        /// <summary>
        /// A ticked node of any type other than Folder, ChildFolders, root, Child or Undef, which
        /// in practice means a File, adds a RestoreFile and stops. Container nodes are descended,
        /// but a Folder only when it is not unticked, so a partly ticked folder (IsChecked null) is
        /// still walked. Unticked files and folders add nothing.
        /// </summary>
        private void AddFiles(FileFolderSelectorItemViewModel model)
        {
            if(model.IsChecked == true && model.Item.Type != FileFolderType.Folder &&
                model.Item.Type != FileFolderType.ChildFolders && !model.Item.IsRoot 
                && model.Item.Type != FileFolderType.Undef && model.Item.Type != FileFolderType.Child)
            {
                RestoreJobViewModel.RestoreFiles.Add(
                    new RestoreFile
					{
						DBID = int.Parse(model.AdditionalData.ToString()), 
					    FileName = model.Item.FullFileName
					});
                return;
            }
            if ((model.Item.Type == FileFolderType.Folder && model.IsChecked != false) 
                || model.Item.Type == FileFolderType.ChildFolders
                || model.Item.IsRoot || model.Item.Type == FileFolderType.Child || 
                model.Item.Type == FileFolderType.Undef)
            {
                foreach (FileFolderSelectorItemViewModel item in model.Children)
                {
                    AddFiles(item);    
                }                
            }
        }

        /// <summary>
        /// Runs through CheckedCommand and rebuilds RestoreFiles from the current tick state of the
        /// tree.
        /// </summary>
        private void SetFileNames(object obj)
        {
            RestoreJobViewModel.RestoreFiles.Clear();
            // Clearing first keeps unticked files from lingering. The walk covers every top-level
            // node in Items.
            foreach (var item in Items)
            {
                AddFiles(item);
            }
        }
	}
}
