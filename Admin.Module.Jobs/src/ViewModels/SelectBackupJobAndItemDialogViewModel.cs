/*
 * Backs a dialog where the user picks a backup job, one archive of that job and a client node, and
 * keeps these three selections consistent. Init loads the clients, then the jobs, and selects the
 * first job. Selecting a job moves the client selection to the job's netgroup and, for stored or
 * group jobs, loads the job's backups from the admin service asynchronously. Selecting an archive
 * then moves the client selection to the node whose name and server match that archive. IsValid
 * needs a selected client and a non-null archive, the second checked by a rule registered in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
	[Export(typeof(ISelectBackupJobAndItemDialogViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class SelectBackupJobAndItemDialogViewModel : ViewDialogModelBase, ISelectBackupJobAndItemDialogViewModel, IDialogViewModel
	{
		private readonly IAdminServiceProvider _adminService;
		private BackupJobDefinitionViewModel _selectedBackupJob;
		private ClientTreeItem _selClientTreeItem;
		private IEnumerable<BackupItem> _archives;
		private BackupItem _selectedArchive;

		public Control View { get; private set; }

		public IEnumerable<BackupJobDefinitionViewModel> BackupJobs { get; set; }

		public ObservableCollectionEx<ClientTreeItem> ClientTreeItems { get; } = new ObservableCollectionEx<ClientTreeItem>();

		public bool IsBusy
		{
			get { return GetValue(nameof(IsBusy), false); }
			set { SetValue(nameof(IsBusy), value); }
		}

		public BackupJobDefinitionViewModel SelectedBackupJob
		{
			get { return _selectedBackupJob; }
			set
			{
				if (value == _selectedBackupJob)
				{
					return;
				}
				_selectedBackupJob = value;
				NotifyPropertyChanged(nameof(SelectedBackupJob));
				// Finds the client by the job's netgroup ID, so ClientTreeItems must be filled
				// before a job is selected; when nothing matches, the current client stays
				// selected.
				var client = ClientTreeItems.FirstOrDefault(i => i.ID == _selectedBackupJob.BackupJobDefinitionItem.NetgroupId);
				if (client != null)
				{
					SelClientTreeItem = client;
				}
				// Only jobs with a positive database ID, or group jobs, query backups; any other
				// job gets an empty archive list and no archive selection.
				if (_selectedBackupJob.DbId > 0 || _selectedBackupJob.IsGroupJob)
				{
					IsBusy = true;
					_adminService.InvokeAsync<BackupJobDefinitionItem, List<BackupItem>>(
						async => async.BeginGetBackups,
						async => async.EndGetBackups,
						_selectedBackupJob.BackupJobDefinitionItem,
						a =>
						{
							if (a != null)
							{
								// Keeps only successful backups with at least one file; Where is
								// lazy, so the filter runs again each time Archives is enumerated.
								Archives = a.Where(item => item.Result == Server.Infrastructure.Models.TabBackupjob.Result.Successfully &&
														item.CountFiles > 0);
								// Setting the archive may move the client selection again and
								// override the client taken from the job's netgroup.
								SelectedArchive = Archives.FirstOrDefault();
							}
							// A null result leaves the previous archives in place, but the busy
							// state still ends.
							IsBusy = false;
						});
				}
				else
				{
					Archives = new List<BackupItem>();
					SelectedArchive = null;
				}
			}
		}

		public ClientTreeItem SelClientTreeItem
		{
			get { return _selClientTreeItem; }
			set
			{
				if (value == _selClientTreeItem)
				{
					return;
				}
				_selClientTreeItem = value;
				NotifyPropertyChanged(nameof(SelClientTreeItem));
			}
		}

		public IEnumerable<BackupItem> Archives
		{
			get { return _archives; }
			set
			{
				if (value == _archives)
				{
					return;
				}
				_archives = value;
				NotifyPropertyChanged(nameof(Archives));
			}
		}
        
		[Rule(typeof(Res), "SelectBackupJobAndItemDialog.ProvideArchive")]
		public BackupItem SelectedArchive
		{
			get { return _selectedArchive; }
			set
			{
				if (value == _selectedArchive)
				{
					return;
				}
				_selectedArchive = value;
				if (_selectedArchive != null)
				{
					// Both machine name and server name are compared ignoring case; an archive
					// from a node missing from the list leaves the client selection unchanged.
					var selClientTreeItem = ClientTreeItems.Find(item => string.Compare(item.Name, _selectedArchive.MachineName, System.StringComparison.OrdinalIgnoreCase) == 0
						&& String.Compare(item.ServerName, _selectedArchive.ServerName, StringComparison.OrdinalIgnoreCase)==0);
					if (selClientTreeItem != null)
					{
						SelClientTreeItem = selClientTreeItem;
					}
				}

				// Raised after the client sync, so the client change notification comes before the
				// archive change notification.
				NotifyPropertyChanged(nameof(SelectedArchive));
			}
		}

		public bool IsValid()
		{
			// Without a client the archive rule is not evaluated at all.
			if (SelClientTreeItem == null)
			{
				return false;
			}

			bool ret = Validate(nameof(SelectedArchive));
			// Raised again so bindings re-read the archive after validation has run.
			NotifyPropertyChanged(nameof(SelectedArchive));
			return ret;
		}

		[ImportingConstructor]
		public SelectBackupJobAndItemDialogViewModel(IAdminServiceProvider adminService)
		{
			_adminService = adminService;
			// The rule IsValid checks: an archive counts as provided only when SelectedArchive is
			// non-null.
			AddRule(nameof(SelectedArchive), new ValidateRule(()=>SelectedArchive!=null));
			View = new SelectBackupJobAndItemDialog();
			(View).DataContext = this;
		}

		public void Init(IEnumerable<ClientTreeItem> clients, IEnumerable<BackupJobDefinitionViewModel> jobs)
		{
			// Null or empty client input keeps the existing list and the current selection.
			if (clients != null && clients.Any())
			{
				ClientTreeItems.ReplaceRange(clients);
				SelClientTreeItem = ClientTreeItems.First();
			}

			BackupJobs = jobs;
			NotifyPropertyChanged(nameof(BackupJobs));
			if (jobs.Any())
			{
				// Runs the SelectedBackupJob setter, which depends on the client list loaded
				// above.
				SelectedBackupJob = jobs.First();
			}
		}
	}
}
