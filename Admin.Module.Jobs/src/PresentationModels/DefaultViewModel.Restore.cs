/*
 * Runs the restore flow for one backup archive and one target client as a sequence of yielded
 * tasks. First a dialog collects the restore settings. If the user commits a valid form, the
 * server is asked to create the restore jobs. Any jobs it returns are wrapped in view models and
 * added to _allJobs, but only when the target client is still among the clients selected in the
 * current tree item. Local variables such as abort, the dialog model and newJobs are written
 * inside callbacks and read after the following yield. So each task must finish before the
 * enumerator moves on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Misc;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using Telerik.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
    public partial class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable, IDisposable
    {
        /// <summary>
        /// backupJob is not read here; the archive and the client drive both the dialog and the
        /// server request.
        /// </summary>
        private IEnumerable<Task> Restore(BackupJobDefinitionItem backupJob, BackupItem selectedArchive, ClientTreeItem selectedClient)
        {
            // Assigned in the Click callback so the committed dialog values can be read once the
            // dialog task has finished.
            var restoreJobDialogModel = default(RestoreJobDialogViewModel);
            var abort = false;

            // The dialog is opened as a new restore for selectedArchive on selectedClient, with
            // restoreJob passed as null.
            yield return _uiVisualizer.ShowDialogModel<IRestoreJobDialogViewModel>(
                this,
                new DialogOptions
                {
                    Title = ResHelper<Resources.Res>.Get("RestoreJobDialog.Title"),
                    Init = o =>
                    {
                        (o as RestoreJobDialogViewModel)?.Init(
                            backupJob: selectedArchive,
                            restoreJob: null,
                            targetClient: selectedClient);
                    },
                    Click = (o, b) =>
                    {

                        restoreJobDialogModel = o as RestoreJobDialogViewModel;
                        // A cancel ends the dialog and sets abort, so no server call follows.
                        if (!b.IsCommit())
                        {
                            abort = true;
                            return true;
                        }


                        // This is the only path that returns false: a committed form that fails
                        // validation.
                        if (!restoreJobDialogModel.IsValid())
                        {
                            return false;
                        }

                        return true;
                    }
                }
            );

            if (!abort)
            {
                // Filled by the InvokeAsync result callback; it stays null if that callback never
                // runs.
                List<RestoreJobItem> newJobs = default(List<RestoreJobItem>);
                // The client's server name and ID address the request, and every other field is
                // copied from the dialog's restore item, plus the comment.
                yield return _adminService.InvokeAsync<ItemPair<IDParam, AddRestoreJobParam>, List<RestoreJobItem>>(_ => _.BeginAddRestoreJob, _ => _.EndAddRestoreJob, new ItemPair<IDParam, AddRestoreJobParam>(
                    new IDParam(selectedClient.ServerName, selectedClient.ID),
                    new AddRestoreJobParam()
                    {
                        BackupID = selectedArchive.ID,
                        Comment = restoreJobDialogModel.RestoreJobViewModel.Comment,
                        JobName = restoreJobDialogModel.RestoreJobViewModel.RestoreJobItem.JobName,
                        Options = restoreJobDialogModel.RestoreJobViewModel.RestoreJobItem.Options,
                        Param = restoreJobDialogModel.RestoreJobViewModel.RestoreJobItem.Param,
                        RestoreFiles = restoreJobDialogModel.RestoreJobViewModel.RestoreJobItem.RestoreFiles,
                        RestorePath = restoreJobDialogModel.RestoreJobViewModel.RestoreJobItem.RestorePath
                    }), j => newJobs = j);


                // A null or empty result adds nothing to the list.
                if (newJobs != null && newJobs.Any())
                {
                    // The job list holds only jobs of the selected clients, so new jobs for a
                    // client that is no longer selected are not shown.
                    if (CurrentTreeItem.SelectedClientTreeItems.Select(i => i.ID).Contains(selectedClient.ID))
                    {
                        // Adds the new jobs through _uiSync as a yielded task, so the list changes
                        // before the flow ends.
                        yield return _uiSync.Execute(() =>
                        {
                            _allJobs.AddRange(newJobs.Select(j => new RestoreJobViewModel(_settings, j)));
                        });
                    }
                }
            }
        }
    }
}
