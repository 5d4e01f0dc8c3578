/*
 * Restarts the selected jobs. Each selected item is re-enabled, restore jobs get their parameters
 * and result reset, and scan jobs get a new state based on their scan type. The IDs of the restore
 * and scan jobs go into a RestartJobsParam. Backup jobs go through the FillBackupIDsTask iterator,
 * which may ask the server for existing backups and the user for a backup type, then marks each
 * job as full or differential. Only after that iterator finishes does a continuation send the
 * RestartJobs request with the param it completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
    public partial class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable, IDisposable
    {
        /// <summary>
        /// Yields one asynchronous step at a time. The code after each yield reads values the
        /// step's callback wrote (result, useforall, type, cancel), so the caller must finish each
        /// task before advancing the iterator. Its last step writes the backup ID lists into param.
        /// </summary>
        private IEnumerable<Task> FillBackupIDsTask(IEnumerable<BackupJobDefinitionViewModel> backupJobs, RestartJobsParam param)
        {
            // These three locals are shared with the dialog callback and carry one user choice
            // across the later jobs in the loop.
            bool cancel = false;
            bool useforall = false;
            TabBackupjob.Type? type = null;
            foreach (var job in backupJobs)
            {
                if (cancel) break;

                // After "use for all", the chosen type is applied without querying the server. A
                // differential choice sets only the differential flag, as in the dialog branch.
                if (useforall && type != null)
                {
                    if (type == TabBackupjob.Type.FullBackup)
                        job.Param = job.Param | TabBackupjob.Param.FullBackupJob;
                    else
                        job.Param = job.Param | TabBackupjob.Param.DiffBackupJob;
                    job.Param = job.Param & ~TabBackupjob.Param.Executed;
                }
                else
                {
                    List<BackupItem> result = null;
                    yield return _adminService.InvokeAsync<BackupJobDefinitionItem, List<BackupItem>>(s => s.BeginGetBackups, s => s.EndGetBackups,
                        job.BackupJobDefinitionItem,
                        r => { result = r; }
                    );

                    // The dialog is offered only when the server holds at least one full backup
                    // and the job itself is differential. For example, a differential job with no
                    // full backup on the server goes to the else branch and is restarted as a full
                    // backup.
                    if (result != null && result.Any(item => item.BackupType == TabBackupjob.Type.FullBackup) && job.BackupType == TabBackupjob.Type.DiffBackup)
                    {
                        yield return _uiVisualizer.ShowDialogModel<ISelectBackupTypeDialogViewModel>(this, new DialogOptions
                        {
                            Title = ResHelper<Res>.Get("SelectBackupTypeDialog.Title"),
                            Click = (obj, b) =>
                            {
                                var model = obj as SelectBackupTypeDialogViewModel;
                                // UseForAll is read even on cancel, but the shortcut branch also
                                // needs type, which is set only when the dialog was not cancelled.
                                useforall = model.UseForAll;
                                if (!model.Cancel)
                                {
                                    type = model.Type;
                                    if (model.Type == TabBackupjob.Type.FullBackup)
                                        job.Param = job.Param | TabBackupjob.Param.FullBackupJob;
                                    else
                                        job.Param = job.Param | TabBackupjob.Param.DiffBackupJob;
                                    job.Param = job.Param & ~TabBackupjob.Param.Executed;
                                }
                                else
                                {
                                    // Cancel stops the loop at the next job. The ID lists below
                                    // are still built from the flags each job holds at that point.
                                    cancel = true;
                                }
                                return true;
                            }
                        });
                    }
                    else
                    {
                        yield return _uiSync.Execute(() =>
                            {
                                // Clearing Executed here matches the dialog and shortcut branches,
                                // so every marked job loses that flag.
                                job.Param = job.Param | TabBackupjob.Param.FullBackupJob;
                                job.Param = job.Param & ~TabBackupjob.Param.Executed;
                            }
                        );
                    }

                    // This message appears at most once: afterwards useforall and type are both
                    // set, so later jobs take the shortcut branch and never reach this line.
                    if (useforall && type == TabBackupjob.Type.DiffBackup)
                        yield return _uiVisualizer.ShowInformation(ResHelper<Res>.Get("SelectBackupTypeDialog.InfoDiff"));
                }
            }

            // The whole backupJobs sequence is matched by flag, so a job's ID lands in the list
            // for each flag its Param carries.
            param.FullBackupJobIDs = new IDsParam(backupJobs.Where(j => j.Param.HasFlag(TabBackupjob.Param.FullBackupJob)).Select(j => j.IDParam));
            param.DiffBackupJobIDs = new IDsParam(backupJobs.Where(j => j.Param.HasFlag(TabBackupjob.Param.DiffBackupJob)).Select(j => j.IDParam));
        }

        private void OnReStartJob(object o)
        {
            // Every selected job is re-enabled, whatever its type.
            foreach (var job in SelectedJobItems)
                if (!job.IsEnabled)
                    job.IsEnabled = true;

            var restoreJobs = SelectedJobItems.Where(job => job.JobItemType == JobItemType.RestoreJob).Cast<RestoreJobViewModel>();
            foreach (var item in restoreJobs)
            {
                item.Param = TabRestorejob.Param.Default;
                item.Result = TabRestorejob.Result.None;
            }

            var scanJobs = SelectedJobItems.Where(job => job.JobItemType == JobItemType.ScanJob).Cast<ScanJobViewModel>().ToList();
            foreach (var j in scanJobs)
            {
                // On-access and on-demand scans go back to Scheduled, and their single variants to
                // Started. Any other scan type keeps its state, but its ID is still sent in
                // ScanJobIDs.
                if (j.JobType == TabJob.Type.OnAccessScan || j.JobType == TabJob.Type.OnDemandScan)
                    j.State = TabJob.State.Scheduled;
                else if (j.JobType == TabJob.Type.OnAccessScanSingle || j.JobType == TabJob.Type.OnDemandScanSingle)
                    j.State = TabJob.State.Started;
            }

            var param = new RestartJobsParam
            {
                RestoreJobIDs = new IDsParam(restoreJobs.Select(item => item.IDParam)),
                ScanJobIDs = new IDsParam(scanJobs.Select(job => job.IDParam)),
            };

            var backupJobs = SelectedJobItems.Where(job => job.JobItemType == JobItemType.BackupJob).Cast<BackupJobDefinitionViewModel>();
            // The restart request runs only in the continuation, after the backup iterator has
            // filled FullBackupJobIDs and DiffBackupJobIDs into the same param.
            _adminService.InvokeAsync(FillBackupIDsTask(backupJobs, param), () =>
            {
                _adminService.InvokeAsync(s => s.BeginRestartJobs, s => s.EndRestartJobs, param);
            });

            // Both commands are refreshed after the local enable and state changes made above.
            AbortJobCommand.RaiseCanExecuteChanged();
            ReStartJobCommand.RaiseCanExecuteChanged();
        }
    }
}
