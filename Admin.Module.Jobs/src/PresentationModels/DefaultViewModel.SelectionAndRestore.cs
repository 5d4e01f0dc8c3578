/*
 * Handles actions that depend on the job-list selection: saving scan-job edits, loading logs,
 * enabling commands, cancelling and restoring backups. A scan job whose MotherID points at another
 * job is not saved directly; the user is asked whether the change should go to that job instead.
 * Restore runs as a sequence of tasks handed to the admin service: fetch backups, let the user
 * pick an archive and client in a dialog, then continue with Restore. A selection change refreshes
 * the can-execute state of six commands and publishes the selected and total counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;
using Telerik.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels {
	public partial class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable, IDisposable {
		private void ChangeScanJobContent(ScanJobViewModel job, ScanJobViewModel selectedJobViewModel) {
			var motherID = selectedJobViewModel.MotherID;
			// An unchanged password is set to null before sending. A changed one shows in the
			// selected view model as a fixed placeholder, or as an empty string if the new
			// password is empty.
			if (job.HasUserContextPasswordChanged == false) {
				job.UserContextPassword = null;
			}
			else {
				selectedJobViewModel.UserContextPassword = string.IsNullOrEmpty(job.UserContextPassword) ? String.Empty : "obscured";
			}

			// A positive MotherID other than the job's own ID links it to another job (e.g.
			// MotherID 7, ID 12 asks the user). MotherID 0, or one equal to the own ID, saves
			// directly.
			if (motherID > 0 && motherID != selectedJobViewModel.IDParam.ID) {
				AskApplyForAll(job, motherID, selectedJobViewModel);
				return;
			}

			// Sent as a new JobItem built from the job's item, with MachineName set to null.
			_adminService.InvokeAsync(prx => prx.BeginUpdateScanJobById, prx => prx.EndUpdateScanJobById, new JobItem(job.JobItem) { MachineName = null });
		}

		private void AskApplyForAll(ScanJobViewModel job, Int32? motherID, ScanJobViewModel scanJobViewModel) {
			// Yes writes the edits under the mother's ID and then reloads the whole list. No
			// unlinks the job. Cancel sends nothing.
			_uiVisualizer.ShowYesNoCancel(ResHelper<Res>.Get("DefaultView.AskApplyForAll"), CustomDialogIcons.Question, r => {
				if (r == CustomDialogResults.Yes) {
					_adminService.InvokeAsync(prx => prx.BeginUpdateScanJobById, prx => prx.EndUpdateScanJobById, new JobItem(job.JobItem) { ID = motherID.Value }, () => {
						OnRefresh(null);
					});
				}
				else if (r == CustomDialogResults.No) {
					scanJobViewModel.MotherID = 0;
					// Swaps the first selected item for the edited view model, which now sits at
					// the end of _allJobs.
					_allJobs.Remove(SelectedJobItems.First());
					_allJobs.Add(scanJobViewModel);
					_adminService.InvokeAsync(prx => prx.BeginUpdateScanJobById, prx => prx.EndUpdateScanJobById, new JobItem(job.JobItem) { MotherID = 0 });
				}
			});
		}

		/// <summary>
		/// Scan jobs always request their logs. Backup jobs are queried only when DbId is set. Each
		/// request sets IsBusy, and its callback clears it.
		/// </summary>
		private void GetProtocols(IEnumerable<IJobItemViewModel> jobs) {
			foreach (var j in jobs) {
				if (j.JobItemType == JobItemType.Scan) {
					IsBusy = true;
					_adminService.InvokeAsync(prx => prx.BeginGetScanJobLogs, prx => prx.EndGetScanJobLogs, ((ScanJobViewModel)j).JobItem.IDParam, (List<ScanJobLogItem> res) => {
						if (res != null)
							(j as ScanJobViewModel)?.Protocols.ReplaceRange(res);
						IsBusy = false;
					});
				}
				else if (j.JobItemType == JobItemType.Backup) {
					var bj = j as BackupJobDefinitionViewModel;
					// A backup definition with a null DbId has no stored backups, so it is
					// skipped.
					if (bj.DbId != null) {
						IsBusy = true;
						_adminService.InvokeAsync(prx => prx.BeginGetBackups, prx => prx.EndGetBackups, bj.BackupJobDefinitionItem, (List<BackupItem> a) => {
							if (a != null) {
								bj.Protocols.ReplaceRange(a);
							}

							IsBusy = false;
						});
					}
				}
			}
		}

		/// <summary>
		/// True only when exactly one item is selected, unless that item is a group backup job.
		/// IsGroupJob false or null counts as allowed.
		/// </summary>
		private bool CanExecuteForSingleJob(object o) {
			if (SelectedJobItems.Count == 1) {
				if (SelectedJobItems.First() is BackupJobDefinitionViewModel) {
					return (SelectedJobItems.First() as BackupJobDefinitionViewModel)?.IsGroupJob != true;
				}

				return true;
			}

			return false;
		}

		private void OnShowProtocols(object obj) {
			if (obj is IJobItemViewModel jvm)
			{
				// Narrows the selection to the clicked item so that later commands act on it.
				SelectedJobItems.ReplaceRange(new[] { jvm });
				GetProtocols(new[] { jvm });
			}
		}

		private void OnSelectionChanged(object obj) {
			// Other argument types skip the selection update but still refresh the commands and
			// counts.
			if (obj is MapSelectorEventArgs) {
				var args = obj as MapSelectorEventArgs;
				SelectedJobItems.ReplaceRange(args.SelectedItems.Cast<IJobItemViewModel>());
			}

			DeleteJobCommand.RaiseCanExecuteChanged();
			AbortJobCommand.RaiseCanExecuteChanged();
			ReStartJobCommand.RaiseCanExecuteChanged();
			ShowDetailsCommand.RaiseCanExecuteChanged();
			ProtocolsCommand.RaiseCanExecuteChanged();
			RestoreBackupCommand.RaiseCanExecuteChanged();

			_messenger.Publish(new ItemsEvent(SelectedJobItems.Count, JobItems.Count));
		}

		private void OnCancel(Object o) {
			IsBusy = false;
			// Cancels the task tracked by _taskId. ResetBusyState clears that ID afterwards.
			_adminService.Cancel(_taskId);
		}

		/// <summary>
		/// Code after each yield reads values set by the callback of the previous task, so the
		/// consumer must finish each task before advancing the iterator.
		/// </summary>
		private IEnumerable<Task> RestoreBackUpsTask(BackupJobDefinitionItem backupJob)
		{
			List<BackupItem> result = null;
			yield return _adminService.InvokeAsync<BackupJobDefinitionItem, List<BackupItem>>(prx => prx.BeginGetBackups, prx => prx.EndGetBackups, backupJob, r => result = r);
			var abort = false;
			BackupItem selectedArchive = null;
			ClientTreeItem selClient = null;
			//select client
			var selectedClient = NameParam.Empty;

			// The dialog lists only archives whose result is ExecutedOK and which contain at least
			// one file.
			yield return _uiVisualizer.ShowDialogModel<ISelectBackupDialogViewModel>(this,
				new DialogOptions
				{
					Title = ResHelper<Res>.Get("SelectBackupDialog.Title"),
					Init = o =>
					{
						// Uses the job's own machine when it has one. Otherwise it uses the first
						// client selected in the tree.
						if (!String.IsNullOrEmpty(backupJob.MachineName))
						{
							selectedClient = new NameParam(backupJob.ServerName, backupJob.MachineName);
						}
						else
						{
							selectedClient = CurrentTreeItem.SelectedClientTreeItems.ToNamesParam().Items().First();
						}

						(o as SelectBackupDialogViewModel)?.Init(selectedClient, result.Where(item => item.Result == Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob.Result.ExecutedOK && item.CountFiles > 0));
					},
					Click = (o, b) =>
					{
						// Cancelling closes the dialog and marks the restore as aborted. Returning
						// false keeps the dialog open until both an archive and a client are
						// chosen.
						if (!b.IsCommit())
						{
							abort = true;
							return true;
						}

						var backupArchiveViewModel = o as SelectBackupDialogViewModel;
						if (backupArchiveViewModel?.SelectedArchive == null || backupArchiveViewModel.SelClientTreeItem == null)
						{
							return false;
						}
                        
						selectedArchive = backupArchiveViewModel.SelectedArchive;
						selClient = backupArchiveViewModel.SelClientTreeItem;
						return true;
					}
				});

			// An aborted dialog ends the sequence before any restore task runs.
			if (abort)
			{
				yield break;
			}

			foreach (var task in Restore(backupJob, selectedArchive, selClient))
				yield return task;
		}

		private void OnRestoreBackup(Object obj)
		{
			// Restoring needs ReadWrite access on the server of the first selected job.
			if (_serviceSettings.Server[SelectedJobItems.First().IDParam.ServerName].AccessType != Access.ReadWrite)
			{
				_uiVisualizer.ShowInformation(ResHelper<Res>.Get("DefaultView.NoRightsToRestore"));
				return;
			}

			if (SelectedJobItems.First().JobItemType != JobItemType.Backup)
			{
				return;
			}

			var backupJob = (SelectedJobItems.First() as BackupJobDefinitionViewModel)?.BackupJobDefinitionItem;
			// A non-group job with DbId 0 or less has no backups to offer. Group jobs go ahead
			// regardless.
			if (backupJob.DbId <= 0 && backupJob.IsGroupJob == false)
			{
				_uiVisualizer.ShowInformation(ResHelper<Res>.Get("DefaultView.NoBackupsAvailable"));
				return;
			}

			_adminService.InvokeAsync(RestoreBackUpsTask(backupJob));
		}

		protected virtual void Dispose(Boolean disposing) {
			// Only the managed _itemsSource is released, and only on an explicit Dispose call.
			if (!disposing) {
				return;
			}
            
			_itemsSource.Dispose();
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void ResetBusyState() {
			IsBusy = false;
			// Clearing the ID means a later OnCancel targets no task.
			_taskId = Guid.Empty;
		}
	}
}
