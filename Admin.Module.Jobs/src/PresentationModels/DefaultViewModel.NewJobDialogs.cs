/*
 * Opens the dialogs that create new jobs for the node selected in the client tree: a backup job, a
 * restore from a backup archive, a Windows scan job and an Exchange scan job. Each builds a
 * default job model and shows a modal dialog through the UI visualizer. The dialog's Init callback
 * fills the dialog, and its Click callback returns false to keep it open while validation fails
 * and true to close it. On commit the job goes to the admin service. The backup path is an
 * iterator of tasks run step by step, while the other paths chain work through callbacks.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources.Res;
using ResControls = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using Netgroups = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Netgroup = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Login = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;
using TabJob = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabJob;
using ExcludeOptions = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob.ExcludeOptions;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
    public partial class DefaultViewModel :
        ViewModel,
        IDefaultViewModel
    {
        /// <summary>
        /// Yields its steps as tasks in order, so a consumer must let each yielded task finish
        /// before moving on: later steps read model and continueTask, which only the dialog's Click
        /// callback sets.
        /// </summary>
        private IEnumerable<Task> NewBackupTask()
        {
            // The warning appears if any server of the current tree item lacks the FileserverAgent
            // capability, but it does not stop the method; the dialog is still shown afterwards.
            if (CurrentTreeItem.ServerNames.Any(s => !_serviceSettings.HasCapabilities(s, Capabilities.FileserverAgent)))
            {
                yield return _uiVisualizer.ShowWarning(ResHelper<ResControls>.Get("Common.NotSupportedFeature"));
            }
            // Both locals are captured by the Click lambda below and read only after the dialog
            // task has been yielded.
            var continueTask = true;
            BackupJobDialogViewModel model = null;
            yield return _uiVisualizer.ShowDialogModel<IBackupJobDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("BackupJobDialog.Title"),
                Init = o =>
                {
                    var viewModel = o as BackupJobDialogViewModel;
                    // Group nodes, those whose type can have children, get a daily full and an
                    // hourly partial schedule; a single machine gets None for both. The archive
                    // name is the default job name passed through ToValidFileName.
                    var backupJob = new BackupJobDefinitionItem
                    {
                        JobName = ResHelper<Res>.Get("BackupJobDialog.DefaultName"),
                        ArchiveName = BackupJobDialogViewModel.ToValidFileName(ResHelper<Res>.Get("BackupJobDialog.DefaultName")),
                        FullScheduledTime = DateTime.Now,
                        PartialScheduledTime = DateTime.Now,
                        ExcludeOptions = ExcludeOptions.PersonalFilesSysFiles,
                        ScheduleTypeFullBackup = CurrentTreeItem.Current.Type.CanHaveChildren()? BackupJobScheduleType.Daily : BackupJobScheduleType.None,
                        ScheduleTypePartialBackup = CurrentTreeItem.Current.Type.CanHaveChildren()? BackupJobScheduleType.Hourly : BackupJobScheduleType.None,
                        MachineName = CurrentTreeItem.Current.Name,
                    };

                    var job = new BackupJobDefinitionViewModel(_settings, backupJob)
                    {
                        IsGroupJob = CurrentTreeItem.Current.Type.CanHaveChildren(),
                        GroupName = ClientTreeItemToDisplayNameConverter.Convert(CurrentTreeItem.Current),
                    };

                    viewModel.Init(CurrentTreeItem, job);
                },
                Click = (o, b) =>
                {
                    // Cancelling still returns true so the dialog closes, but clears continueTask
                    // so no job is added afterwards.
                    if (!b.IsCommit())
                    {
                        continueTask = false;
                        return true;
                    }
                    model = o as BackupJobDialogViewModel;

                    // Returning false keeps the dialog open so the user can correct the input.
                    if (!model.IsValid())
                    {
                        return false;
                    }
                    return true;
                }
            });
            // On cancel model is still null, so stopping here avoids dereferencing it in the add
            // request.
            if (!continueTask)
            {
                yield break;
            }
            var node = new List<IDParam> { CurrentTreeItem.Current.IDParam };
            // The new backup job is attached only to the current tree node, sent as a one-element
            // IDParam list.
            yield return _adminService.InvokeAsync(client => client.BeginAddBackupJobDefinitionItem, client => client.EndAddBackupJobDefinitionItem, new AddBackupJobParam
            {
                BackupJob = model.Job.BackupJobDefinitionItem,
                NetgroupIDs = node
            });

            // The refresh steps are passed through one by one, so the list reloads only after the
            // add call's task has been yielded.
            foreach (var task in RefreshTask())
            {
                yield return task;
            }
        }

        /// <summary>
        /// Needs ReadWrite access on at least one server of the current tree item. With two servers
        /// where only one is ReadWrite the method goes on. If no server has it, an information
        /// message is shown and nothing else happens.
        /// </summary>
        private void OnNewRestoreJob(object obj)
        {
            if (CurrentTreeItem.ServerNames.All(server => _serviceSettings.Server[server].AccessType != Login.Access.ReadWrite))
            {

                _uiVisualizer.ShowInformation(ResHelper<Res>.Get("DefaultView.NoRightsToRestore"));
                return;
            }
            // get all backup jobs of view model
            var jobs = _allJobs.Where(job => job.JobItemType == JobItemType.BackupJob).Cast<BackupJobDefinitionViewModel>();
            // Asks only the servers that own backup jobs for their Computer nodes. The dialog
            // opens from the result callback, once the nodes are in. jobs is a deferred LINQ
            // query, so it is enumerated again when Select runs here and when the dialog's Init
            // uses it.
            _adminService.InvokeAsync<Netgroups.GetNodesParam, List<ClientTreeItem>>(client => client.BeginGetNodes, client => client.EndGetNodes, new Netgroups.GetNodesParam
            {
                // get all servernames of backup jobs
                ServerNames = jobs.Select(j => j.ServerName).Distinct().ToList(),
                NodeTypes = new List<Netgroup.NetgroupType> { Netgroup.NetgroupType.Computer }
            },
            result =>
            {
                // Init hands the dialog only the returned nodes that have no TenantId, together
                // with the backup jobs.
                _uiVisualizer.ShowDialogModel<ISelectBackupJobAndItemDialogViewModel>(this, new DialogOptions
                {
                    Title = ResHelper<Res>.Get("SelectBackupJobAndItemDialog.Title"),
                    Init = o =>
                    {
                        (o as SelectBackupJobAndItemDialogViewModel)?.Init(result.Where(t => !t.TenantId.HasValue), jobs);
                    },
                    Click = (o, b) =>
                    {
                        if (!b.IsCommit())
                        {
                            return true;
                        }
                        var viewModel = o as SelectBackupJobAndItemDialogViewModel;

                        if (!viewModel.IsValid())
                        {
                            return false;
                        }
                        // The restore is started for the chosen job, archive and tree item without
                        // waiting, and the dialog closes at once by returning true.
                        _adminService.InvokeAsync(Restore(viewModel.SelectedBackupJob.BackupJobDefinitionItem, viewModel.SelectedArchive, viewModel.SelClientTreeItem));

                        return true;
                    }
                });
            });
        }

        #region scanjob

        /// <summary>
        /// JobItem.GetDefault builds the default job from the requested job type and the type of
        /// the current tree node. The name is then replaced by the localized default scan job name.
        /// </summary>
        private void NewWindowsLimaScanJob(TabJob.Type scanJobType)
        {
            var scanJob = JobItem.GetDefault(scanJobType, CurrentTreeItem.Current.Type);
            var jobModel = new ScanJobViewModel(_settings, scanJob)
            {
                // set default name
                Name = ResHelper<Res>.Get("ScanJobDialog.DefaultScanJobName")
            };

           

            // The periodic title is used only for TabJob.Type.Periodic; any other type gets the
            // run-once title. Init tells the dialog whether any server of the tree item is in
            // write mode.
            _uiVisualizer.ShowDialogModel<IScanJobDialogViewModel>(this, new DialogOptions
            {
                Title = scanJobType == TabJob.Type.Periodic ? ResHelper<Res>.Get("ScanJobDialog.NewScanJobPeriodicTitle") : ResHelper<Res>.Get("ScanJobDialog.NewScanJobOnceTitle"),
                Init = o =>
                {
                    (o as IScanJobDialogViewModel)?.Init(
                        jobModel,
                        CurrentTreeItem.ServerNames.Any(server => IsWriteMode(server)),
                        ClientTreeItemToDisplayNameConverter.Convert(CurrentTreeItem.Current),
                        CurrentTreeItem.Current.Type.CanHaveChildren(),
                        CurrentTreeItem
                        );
                },
                Click = (o, b) =>
                {
                    var viewModel = o as ScanJobDialogViewModel;
                    // The cast happens before the cancel check, but viewModel is only used once
                    // the dialog has been committed.
                    if (!b.IsCommit())
                    {
                        return true;
                    }
                    if (!viewModel.IsValid())
                    {
                        return false;
                    }
                    // The busy indicator is switched on before the add request and switched off
                    // only in its completion callback, after OnRefresh.
                    _messenger.Publish(new GlobalBusyEvent(true));
                    // The request carries a new JobItem built from scanJob, the default object
                    // created at the start of the method.
                    var jobItem = new JobItem(scanJob);
                    var node = new List<IDParam> { CurrentTreeItem.Current.IDParam };
                    // Under a virtual root the target list is replaced by the IDParams of the
                    // selected items whose type is VirtualRoot. If none of the selected items
                    // match, the list is empty.
                    if (CurrentTreeItem.Current.Type.IsVirtualRoot())
                    {
                        node = CurrentTreeItem.SelectedClientTreeItems
                            .Where(item => item.Type == Netgroup.NetgroupType.VirtualRoot)
                            .Select(item => item.IDParam)
                            .ToList();
                    }
                    _adminService.InvokeAsync(client => client.BeginAddScanJobs, client => client.EndAddScanJobs,
                        new AddScanJobsParam
                        {
                            NetgroupIDs = node,
                            Job = jobItem
                        },
                        () =>
                        {
                            OnRefresh(null);
                            _messenger.Publish(new GlobalBusyEvent(false));
                        });
                    return true;
                }
            });
        }
        #endregion
        #region exchangescanjob

        /// <summary>
        /// Follows the same shape as the Windows scan job, but the dialog gets the selected
        /// Exchange nodes as an ID list. On commit the job taken from model.NewJob.JobItem goes to
        /// AddExchangeScanJobsTask, which runs without waiting. This method sets no busy indicator
        /// and starts no refresh itself.
        /// </summary>
        private void NewExchangeScanJob(TabJob.Type scanJobType)
        {
            var scanJob = JobItem.GetDefault(scanJobType, CurrentTreeItem.Current.Type);
            var jobModel = new ScanJobViewModel(_settings, scanJob)
            {
                // set default name
                Name = ResHelper<Res>.Get("ScanJobDialog.DefaultScanJobName")
            };
            

            // The periodic title is chosen by comparing with ExchangePeriodic, not Periodic.
            // Resizing of this dialog is turned off.
            _uiVisualizer.ShowDialogModel<IExchangeJobDialogViewModel>(this, new DialogOptions
                {
                    AllowResize = false,
                    Title = scanJobType == TabJob.Type.ExchangePeriodic
                        ? ResHelper<Res>.Get("ScanJobDialog.NewScanJobPeriodicTitle")
                        : ResHelper<Res>.Get("ScanJobDialog.NewScanJobOnceTitle"),
                    Init = o => (o as ExchangeJobDialogViewModel)?.Init(CurrentTreeItem.SelectedExchangeNodes.ToIDsParam(), jobModel,
                        ClientTreeItemToDisplayNameConverter.Convert(CurrentTreeItem.Current), CurrentTreeItem.Current.Type.CanHaveChildren()),
                    Click = (o, b) =>
                    {
                        if (!b.IsCommit())
                        {
                            return true;
                        }
                        var model = o as ExchangeJobDialogViewModel;

                        if (!model.IsValid())
                        {
                            return false;
                        }
                        _adminService.InvokeAsync(AddExchangeScanJobsTask(model.NewJob.JobItem));
                        return true;
                    }
                }
            );
        }

        #endregion
    }
}
