/*
 * Deletes, aborts and creates jobs from the default view's job list. Deletion is an iterator of
 * tasks passed to _adminService.InvokeAsync. It relies on each yielded task (dialog, UI-thread
 * update, server call) finishing before it resumes, because a dialog callback sets a flag that is
 * read straight after the yield. Aborting marks the selected rows as stopped or aborted locally,
 * then sends their IDs to the server without waiting. The new-job handlers pass a job type to
 * shared creation methods or start the backup creation task. Delete and abort both read and change
 * SelectedJobItems and _allJobs.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabJob;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabRestorejob;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using System.Security;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
    public partial class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable, IDisposable
    {
        /// <summary>
        /// Runs one deletion as a sequence of steps: confirm, confirm again if backups are
        /// involved, go busy, delete on the server, then remove the rows and any dependent rows
        /// from the list on the UI thread.
        /// </summary>
        private IEnumerable<Task> DeleteJobsTask()
        {
            // Shared by both confirmation callbacks; any answer other than Yes sets it and ends
            // the sequence before anything is deleted.
            bool abort = false;

            // ask user
            yield return _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question,
                (r) => { if (r != CustomDialogResults.Yes) { abort = true; } },
                ResHelper<Resources.Res>.Get("DefaultView.ConfirmDeleteJobTtitle"));
            if (abort) { yield break; }

            // Backup definitions are taken from the selection here because they drive the second
            // dialog, the server IDs and the dependent-row search below.
            var backupJobDefinitionItems = SelectedJobItems.Where(item => item.JobItemType == JobItemType.BackupJobDefinition).Select(item => (item as BackupJobDefinitionViewModel)?.BackupJobDefinitionItem).ToList();

            // The extra warning appears only when at least one backup definition is selected.
            if (backupJobDefinitionItems.Any())
            {
                // Ask another confirm for deleting backup jobs: restore jobs will also be deleted.
                yield return _uiVisualizer.ShowYesNo(ResHelper<Resources.Res>.Get("DefaultView.ConfirmDeleteBackupJobs"), CustomDialogIcons.Warning,
                (r) => { if (r != CustomDialogResults.Yes) { abort = true; } });
                if (abort) { yield break; }
            }
            // The selected IDs are split by job kind into the three lists the server call expects.
            var param = new JobIDsParam()
            {
                ScanJobIDs = new IDsParam(SelectedJobItems.Where(item => item.JobItemType == JobItemType.ScanJob).Select(item => item.IDParam)),
                RestoreJobIDs = new IDsParam(SelectedJobItems.Where(item => item.JobItemType == JobItemType.RestoreJob).Select(item => item.IDParam)),
                BackupJobIDs = new IDsParam(backupJobDefinitionItems.Select(item => item.IDParam))
            };

            // The rows sent for deletion are kept, so a selection change during the call does not
            // change which rows leave the list.
            List<IJobItemViewModel> selectedJobItems = SelectedJobItems.ToList();

            // go busy
            yield return _uiSync.Execute(() => IsBusy = true);

            // delete the items in database
            yield return _adminService.InvokeAsync<JobIDsParam>(s => s.BeginDeleteJobs, s => s.EndDeleteJobs, param);

            // dependent jobs
            List<IJobItemViewModel> items = selectedJobItems.ToList();
            // Collects rows that depend on a deleted row, so that they leave the list too, even
            // though they were not selected.
            foreach (var item in _allJobs)
            {
                switch (item.JobItemType)
                {
                    case JobItemType.ScanJob:
                        // A scan is a dependent when its server name and MotherID equal the
                        // IDParam of a selected scan. For example, a selected scan on server A
                        // with ID 5 also removes a scan on A with MotherID 5. A missing MotherID
                        // is treated as 0.
                        if (selectedJobItems.Where(j => j is ScanJobViewModel).Select(j => j.IDParam).Contains(new IDParam(item.ServerName, ((ScanJobViewModel)item).MotherID.GetValueOrDefault())))
                            items.Add(item);
                        break;
                    case JobItemType.RestoreJob:
                        // A restore job goes with its backup when its BackupId equals the ID of a
                        // deleted backup definition. Only the ID is compared here, not the server
                        // name.
                        if (((RestoreJobViewModel)item).BackupId.HasValue && backupJobDefinitionItems.Select(j => j.IDParam.ID).Contains(((RestoreJobViewModel)item).BackupId.Value))
                            items.Add(item);
                        break;
                    case JobItemType.BackupJobDefinition:
                        // Backup definitions whose GroupJobID matches a deleted definition's ID
                        // are removed with it.
                        if (((BackupJobDefinitionViewModel)item).GroupJobID != null)
                            if (((BackupJobDefinitionViewModel)item).GroupJobID != null)
                                if (backupJobDefinitionItems.Select(j => j.IDParam.ID).Contains(((BackupJobDefinitionViewModel)item).GroupJobID.Value))
                                    items.Add(item);
                        break;
                }
            }
            // delete the items in viewmodel
            yield return _uiSync.Execute(() =>
            {
                // The selection is emptied before its rows leave _allJobs, so it never holds rows
                // that are no longer listed.
                SelectedJobItems.Clear();
                _allJobs.RemoveRange(items);
                // refresh ui
                _messenger.Publish(new ItemsEvent(0, _allJobs.Count));
                IsBusy = false;
            });
        }

        /// <summary>
        /// A keyboard event continues only for the Delete key. Any other argument, such as one from
        /// a command, goes straight to deletion.
        /// </summary>
        private void OnDeleteJob(object args)
        {
            if (args is MapKeyboardEventArgs)
            {
                if ((args as MapKeyboardEventArgs)?.Key != Key.Delete) { return; }
            }
            _adminService.InvokeAsync(DeleteJobsTask());
        }

        /// <summary>
        /// Disables the selected rows first so they cannot be acted on while the abort is pending.
        /// </summary>
        private void OnAbortJob(object o)
        {
            foreach (IJobItemViewModel item in SelectedJobItems)
            {
                item.IsEnabled = false;
            }
            IEnumerable<BackupJobDefinitionViewModel> bjJobs = SelectedJobItems.Where(job => job.JobItemType == JobItemType.BackupJobDefinition).Select(job => job as BackupJobDefinitionViewModel);
            // Sets the Stop flag and clears Start while keeping other bits. For example, a value
            // holding Start plus some other flag ends up as Stop plus that other flag.
            foreach (var bj in bjJobs)
            {
                // force to stop all jobs
                bj.Param = bj.Param | Admin.Server.Infrastructure.Models.TabBackupjob.Param.Stop;
                bj.Param = bj.Param & ~Admin.Server.Infrastructure.Models.TabBackupjob.Param.Start;
            }
            IEnumerable<RestoreJobViewModel> rsJobs = SelectedJobItems.Where(job => job.JobItemType == JobItemType.RestoreJob).Cast<RestoreJobViewModel>();

            foreach (var r in rsJobs)
            {
                // Restore jobs get their Param replaced outright, not combined bitwise, and their
                // result marked aborted.
                r.Param = Admin.Server.Infrastructure.Models.TabRestorejob.Param.Stop;
                r.Result = Admin.Server.Infrastructure.Models.TabRestorejob.Result.Aborted;
            }
            var scans = SelectedJobItems.Where(job => job.JobItemType == JobItemType.ScanJob).Cast<ScanJobViewModel>().ToList();
            // Only the selected scans' IDs are used, so nested scans are found one level deep and
            // are matched by server name and ID.
            List<IDParam> ids = scans.Select(job => job.IDParam).ToList();
            // nested jobs to abort
            scans.AddRange(_allJobs.Where(job => job.JobItemType == JobItemType.ScanJob).Cast<ScanJobViewModel>()
                                   .Where(job => job.MotherID != null && ids.Contains(new IDParam(job.ServerName, job.MotherID.Value))));
            foreach (var s in scans)
            {
                // Local state is set to aborted before the server replies, so the list shows the
                // abort at once.
                s.State = Server.Infrastructure.Models.TabJob.State.Aborted;
            }
            var param = new JobIDsParam()
            {
                ScanJobIDs = new IDsParam(scans.Select(item => item.IDParam)),
                RestoreJobIDs = new IDsParam(rsJobs.Select(item => item.IDParam)),
                BackupJobIDs = new IDsParam(bjJobs.Select(item => item.IDParam))
            };
            // The call is started but not awaited, so the command updates below run without
            // waiting for the server.
            _adminService.InvokeAsync<JobIDsParam>(s => s.BeginAbortJobs, s => s.EndAbortJobs, param);
            // Aborting changes job states, so both commands re-check whether they can run.
            AbortJobCommand.RaiseCanExecuteChanged();
            ReStartJobCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Each new-job handler passes only the job type; Windows and Exchange scans go to separate
        /// creation methods, and periodic variants differ from one-off scans only by type.
        /// </summary>
        private void OnNewScanJob(object obj)
        {
            NewWindowsLimaScanJob(Server.Infrastructure.Models.TabJob.Type.ScanJob);
        }

        private void OnNewExchangeScanJob(object obj)
        {
            NewExchangeScanJob(Server.Infrastructure.Models.TabJob.Type.ExchangeScanJob);
        }

        private void OnNewPeriodicScanJob(object obj)
        {
            NewWindowsLimaScanJob(Server.Infrastructure.Models.TabJob.Type.PeriodicScanJob);
        }

        private void OnNewPeriodicExchangeScanJob(object obj)
        {
            NewExchangeScanJob(Server.Infrastructure.Models.TabJob.Type.PeriodicExchangeScanJob);
        }

        /// <summary>
        /// Backup creation runs as a task sequence through _adminService.InvokeAsync, like
        /// deletion.
        /// </summary>
        private void OnNewBackupJob(object obj)
        {
            _adminService.InvokeAsync(NewBackupTask());
        }

    }  // class

} //namespace
