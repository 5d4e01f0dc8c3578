/*
 * Handles the job list's protocol and enable commands by calling the admin service asynchronously
 * and showing the results in dialogs. OnProtocols fetches the protocols of the one selected scan,
 * backup definition or restore job. For scan and backup jobs it opens a selection dialog, and for
 * a restore job it opens a text dialog. OnOpenProtocol shows the text of a scan log or backup item
 * selected in a ListBox. OnEnableJob sends a job view model's current IsEnabled flag to the
 * matching server call. AddExchangeScanJobsTask yields the request that adds scan jobs for
 * Exchange server nodes and calls OnRefresh once that request completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
    public partial class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable, IDisposable
    {
        /// <summary>
        /// Command handler for the protocols command. The obj argument is never read, and the
        /// target job is taken from SelectedJobItems instead. Each job type calls its own server
        /// method. All UI feedback, whether a dialog, a warning or an error, appears only inside
        /// that call's completion callback.
        /// </summary>
        private void OnProtocols(object obj)
        {
            // Protocols are only shown for a single selected job. With zero or several selected,
            // nothing happens.
            if (SelectedJobItems.Count == 1)
            {
                // First() cannot fail here because the count was just checked to be exactly one.
                var item = SelectedJobItems.First();

                // Job types other than Scan, BackupJobDefinition and Restore match no case and do
                // nothing.
                switch (item.JobItemType)
                {
                    case JobItemType.Scan:
                        // If the item's JobItemType says Scan but the object is not a
                        // ScanJobViewModel, the as cast gives null and no request is sent.
                        var scanJob = item as ScanJobViewModel;
                        if (scanJob != null)
                        {
                            // The dialog is opened from the completion callback, only after the
                            // server has answered.
                            _adminService.InvokeAsync<IDParam, List<ScanJobLogItem>>(proxy => proxy.BeginGetScanJobLogs, 
                                                                                     proxy => proxy.EndGetScanJobLogs, 
                                                                                     scanJob.JobItem.IDParam, 
                                                                                     scanJobsProtocols =>
                                                                                     {
                                                                                         // The job's cached protocols are overwritten with
                                                                                         // the server result before the empty check. A later
                                                                                         // call therefore always reflects the latest server
                                                                                         // state.
                                                                                         scanJob.Protocols.ReplaceRange(scanJobsProtocols);
                                                                                         // The check reads the refreshed list, so an empty
                                                                                         // server answer leads to the warning even if
                                                                                         // protocols were cached earlier. For example, a job
                                                                                         // that cached two protocols and now gets none back
                                                                                         // has its list cleared, and the warning shows.
                                                                                         if (scanJob.Protocols.Any())
                                                                                         {
                                                                                             // The selection dialog gets a copy of the list plus
                                                                                             // the job's server name. Buttons is left null here,
                                                                                             // while the text dialogs in this file pass a
                                                                                             // one-element array.
                                                                                             _uiVisualizer.ShowDialogModel<ISelectProtocolDialogViewModel>(
                                                                                                 this, new DialogOptions
                                                                                                 {
                                                                                                     Buttons = null,
                                                                                                     Title = ResHelper<Res>.Get("SelectProtocollDialog.Title"),
                                                                                                     Init =
                                                                                                         o =>
                                                                                                         (o as ISelectProtocolDialogViewModel)?.Init(
                                                                                                             scanJob.Protocols.ToList(),
                                                                                                             scanJob.ServerName),
                                                                                                     Click = (o, b) =>
                                                                                                     {
                                                                                                         // The protocol list returned by the dialog replaces
                                                                                                         // the job's list. Every item in it must be a
                                                                                                         // ScanJobLogItem for the Cast to succeed.
                                                                                                         scanJob.Protocols.ReplaceRange((o as SelectProtocolDialogViewModel).Protocols.Cast<ScanJobLogItem>());
                                                                                                         // The second Click argument is never read, so every
                                                                                                         // click stores the dialog's list and returns true.
                                                                                                         return true;
                                                                                                     }
                                                                                                 });
                                                                                         }
                                                                                         else
                                                                                         {
                                                                                             // Shown when the server's list is empty. The job's
                                                                                             // Protocols list stays empty afterwards, because it
                                                                                             // was already replaced.
                                                                                             _uiVisualizer.ShowWarning(ResHelper<Res>.Get("DefaultView.NoProtocolsAvailable"));
                                                                                         }
                                                                                     });
                        }
                        break;
                    case JobItemType.BackupJobDefinition:
                        // As in the scan case, a mismatch between JobItemType and the runtime
                        // class leaves backupJob null, and nothing is requested.
                        var backupJob = item as BackupJobDefinitionViewModel;
                        if (backupJob != null)
                        {
                            // The request sends the whole BackupJobDefinitionItem, not an IDParam
                            // as the scan and restore calls do.
                            _adminService.InvokeAsync<BackupJobDefinitionItem, List<BackupItem>>(proxy => proxy.BeginGetBackups, 
                                                                                                 proxy => proxy.EndGetBackups, 
                                                                                                 backupJob.BackupJobDefinitionItem, 
                                                                                                 backupProtocols =>
                                                                                                 {
                                                                                                     // Unlike the restore case, a null result ends
                                                                                                     // silently with no warning.
                                                                                                     if (backupProtocols == null) return;
                                                                                                     // Only backups with TimeStampBackupReady set count
                                                                                                     // as protocols. The same filter is applied again
                                                                                                     // when the dialog is initialised, so the dialog and
                                                                                                     // this check agree.
                                                                                                     if (backupProtocols.Any(backupItem => backupItem.TimeStampBackupReady != null))
                                                                                                     {
                                                                                                         // No Click handler is set, so unlike the scan case
                                                                                                         // nothing chosen in the dialog is written back. The
                                                                                                         // fetched backups are also not stored on backupJob.
                                                                                                         _uiVisualizer.ShowDialogModel<ISelectProtocolDialogViewModel>(
                                                                                                             this, new DialogOptions
                                                                                                             {
                                                                                                                 Buttons = null,
                                                                                                                 Title = ResHelper<Res>.Get("SelectProtocollDialog.Title"),
                                                                                                                 Init =
                                                                                                                     o =>
                                                                                                                     (o as ISelectProtocolDialogViewModel)?.Init(
                                                                                                                         backupProtocols.Where(backupItem => backupItem.TimeStampBackupReady != null).ToList(),
                                                                                                                         backupJob.ServerName)
                                                                                                             });
                                                                                                     }
                                                                                                     else
                                                                                                     {
                                                                                                         // Reached when the list is empty or no backup has
                                                                                                         // TimeStampBackupReady set. For example, three
                                                                                                         // backups with none set give this warning, while
                                                                                                         // three with one set open the dialog listing only
                                                                                                         // that one.
                                                                                                         _uiVisualizer.ShowWarning(ResHelper<Res>.Get("DefaultView.NoProtocolsAvailable"));
                                                                                                     }
                                                                                                 });
                        }
                        break;
                    case JobItemType.Restore:
                        // A type mismatch here also ends without a request.
                        var restoreJob = item as RestoreJobViewModel;
                        if (restoreJob != null)
                        {
                            // The restore job's own IDParam is sent, and the server answers with a
                            // single string rather than a list. There is therefore no selection
                            // step, and the text dialog opens directly.
                            _adminService.InvokeAsync<IDParam, string>(proxy => proxy.BeginGetRestoreJobSummary,
                                                                       proxy => proxy.EndGetRestoreJobSummary,
                                                                       restoreJob.IDParam,
                                                                       xmlProtocols =>
                                                                       {
                                                                           // A missing restore protocol shows an error, while
                                                                           // the other job types show a warning.
                                                                           if (xmlProtocols == null)
                                                                           {
                                                                               _uiVisualizer.ShowError(ResHelper<Res>.Get("RestoreJobDialog.NoProtocols"));
                                                                               return;
                                                                           }
                                                                           // The server returns the restore protocol as Base64
                                                                           // text of UTF-16 little-endian bytes, so it must be
                                                                           // decoded with Encoding.Unicode. For example, "QQA="
                                                                           // gives bytes 0x41 0x00, which is "A". Input that is
                                                                           // not valid Base64 makes Convert.FromBase64String
                                                                           // throw a FormatException.
                                                                           byte[] binaryContent = Convert.FromBase64String(xmlProtocols);
                                                                           // Offset 0 with the full array length decodes every
                                                                           // byte, the same as the one-argument GetString
                                                                           // overload.
                                                                           string stringContent = Encoding.Unicode.GetString(binaryContent, 0, binaryContent.Length);

                                                                           // The decoded text goes to the dialog unchanged,
                                                                           // even when it is empty or only whitespace. The
                                                                           // backup summary path in OnOpenProtocol checks for
                                                                           // that case instead.
                                                                           var dialogParams = new ShowTextContentDialogViewModelParams
                                                                                              {
                                                                                                  Text = stringContent
                                                                                              };

                                                                           // These options match the two text dialogs in
                                                                           // OnOpenProtocol: a one-element Buttons array whose
                                                                           // element keeps its default value, the same title,
                                                                           // and an Init that passes the params only when the
                                                                           // model implements IShowTextContentDialogViewModel.
                                                                           _uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(this, new DialogOptions
                                                                               {
                                                                                   Buttons = new DialogButton[1],
                                                                                   Init = m => (m as IShowTextContentDialogViewModel)?.Init(dialogParams),
                                                                                   Title = ResHelper<Res>.Get("DefaultView.Protocol")
                                                                               });
                                                                       });
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Shows the text of the item selected in a ListBox. The ListBox comes either from a mouse
        /// event's Sender or is passed in directly. Any other argument, or a selection that is
        /// neither a ScanJobLogItem nor a BackupItem, opens nothing.
        /// </summary>
        private void OnOpenProtocol(object o)
        {
            // eventArgs is null unless o is a MapMouseEventArgs, and it is only read inside the
            // branch where that holds.
            var eventArgs = o as MapMouseEventArgs;
            // Both start null, so an argument that matches neither branch below reaches the checks
            // with nothing to show.
            ScanJobLogItem scanJobLogItem = null;
            BackupItem backupItem = null;
            // The command can come from a mouse event or directly with the ListBox. In the mouse
            // case the event is marked handled before the selection is read.
            if (o is MapMouseEventArgs)
            {
                (o as MapMouseEventArgs).Handled = true;
                // The list holds either scan log items or backup items, so at most one of these
                // two casts gives a value.
                scanJobLogItem = (eventArgs?.Sender as ListBox)?.SelectedItem as ScanJobLogItem;
                // If Sender is not a ListBox or nothing is selected, both items stay null.
                backupItem = (eventArgs?.Sender as ListBox)?.SelectedItem as BackupItem;
            }
            else if (o is ListBox)
            {
                // Reads the selection the same way as the mouse branch, but there is no event to
                // mark handled.
                scanJobLogItem = (o as ListBox)?.SelectedItem as ScanJobLogItem;
                backupItem = (o as ListBox)?.SelectedItem as BackupItem;
            }
            // Scan log content is shown as is. Backup summaries are decoded first.
            if (scanJobLogItem != null)
            {
                // Scan log Content goes into the dialog exactly as stored, with no decoding and no
                // empty check. A ScanJobLogItem selection is checked first, so it always takes
                // precedence over the backup branch.
                var dialogParams = new ShowTextContentDialogViewModelParams
                {
                    Text = scanJobLogItem.Content
                };

                // Init passes dialogParams only if the created model implements
                // IShowTextContentDialogViewModel. Otherwise Init does nothing.
                _uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(this,
                                                                               new DialogOptions
                                                                               {
                                                                                   Buttons = new DialogButton[1],
                                                                                   Init = m => (m as IShowTextContentDialogViewModel)?.Init(dialogParams),
                                                                                   Title = ResHelper<Res>.Get("DefaultView.Protocol")
                                                                               });
            }
            else if ((backupItem != null) && !string.IsNullOrEmpty(backupItem.Summary))
            {
                // Backup summaries use the same encoding as restore protocols: Base64 of UTF-16
                // little-endian bytes, decoded with Encoding.Unicode.
                byte[] binaryContent = Convert.FromBase64String(backupItem.Summary);
                // The whole decoded byte array becomes the text, so a summary that decodes to an
                // empty string is stopped by the whitespace check below.
                string stringContent = Encoding.Unicode.GetString(binaryContent, 0, binaryContent.Length);
                // A summary that decodes to only whitespace opens no dialog, and the user gets no
                // feedback.
                if (!string.IsNullOrWhiteSpace(stringContent))
                {
                    var dialogParams = new ShowTextContentDialogViewModelParams
                    {
                        Text = stringContent
                    };

                    _uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(this,
                                                                                   new DialogOptions
                                                                                   {
                                                                                       Buttons = new DialogButton[1],
                                                                                       Init = m => (m as IShowTextContentDialogViewModel)?.Init(dialogParams),
                                                                                       Title = ResHelper<Res>.Get("DefaultView.Protocol")
                                                                                   });
                }
            }
        }

        /// <summary>
        /// This is an iterator, so nothing here runs until the sequence is enumerated.
        /// CurrentTreeItem is read at that moment, not when the method is called. The sequence
        /// yields exactly one task.
        /// </summary>
        private IEnumerable<Task> AddExchangeScanJobsTask(JobItem job)
        {
            // The request carries a new JobItem built from job, not the caller's instance.
            JobItem tmpJob = new JobItem(job);
            // By default the job targets the current tree node.
            List<IDParam> idParams = new List<IDParam> {CurrentTreeItem.Current.IDParam};
            // On a virtual root the target list is replaced by the selected Exchange server nodes.
            // Selected nodes of any other type are dropped. If none are Exchange servers, the
            // request is still sent with an empty list.
            if (CurrentTreeItem.Current.Type.IsVirtualRoot())
            {
                idParams =
                    CurrentTreeItem.SelectedClientTreeItems.Where(item => item.Type == Server.Infrastructure.Models.TabNetgroup.NetgroupType.ExchangeServer)
                                   .Select(item => item.IDParam)
                                   .ToList();
            }

            // The yielded value is the task returned by InvokeAsync. Its callback calls
            // OnRefresh(null) only after the server has finished the add request, so no refresh
            // happens before the jobs are added.
            yield return _adminService.InvokeAsync<AddScanJobsParam>(proxy => proxy.BeginAddScanJobs,
                                                                     proxy => proxy.EndAddScanJobs,
                                                                     new AddScanJobsParam
                                                                     {
                                                                         NetgroupIDs = idParams,
                                                                         Job = tmpJob
                                                                     },
                                                                     () => OnRefresh(null));
        }


        /// <summary>
        /// Sends a job's enabled state to the server through the Begin/End pair that matches its
        /// JobItemType. No completion callback is passed, so nothing in this handler runs after the
        /// server answers.
        /// </summary>
        private void OnEnableJob(object obj)
        {
            IJobItemViewModel jobVm = null;
            // Only MapEventArgs whose CommandArgument is a job view model are handled. Any other
            // argument does nothing.
            if (obj is MapEventArgs)
            {
                // The is check above already guarantees a MapEventArgs. A CommandArgument of any
                // other type leaves jobVm null.
                jobVm = (obj as MapEventArgs)?.CommandArgument as IJobItemViewModel;
            }
            if (jobVm != null)
            {
                // JobItemType, not the runtime class, selects the server call. Each case's as cast
                // relies on the object being the view model class for that type.
                var jobType = jobVm.JobItemType;
                // Job types other than Scan, BackupJobDefinition and Restore are ignored.
                switch (jobType)
                {
                    case JobItemType.Scan:
                    {
                        var scanJob = jobVm as ScanJobViewModel;
                        // The flag sent is whatever IsEnabled holds when the command runs. The
                        // view model must already carry the new state.
                        _adminService.InvokeAsync<EnableJobParam>(
                            proxy => proxy.BeginEnableScanJobs,
                            proxy => proxy.EndEnableScanJobs,
                            new EnableJobParam
                            {
                                Enable = scanJob.IsEnabled,
                                IDParam = scanJob.IDParam
                            },
                            null);
                        break;
                    }
                    case JobItemType.BackupJobDefinition:
                    {
                        var backups = jobVm as BackupJobDefinitionViewModel;
                        // Same request shape as the scan case, sent through the backup enable
                        // methods.
                        _adminService.InvokeAsync<EnableJobParam>(
                            proxy => proxy.BeginEnableBackupJobs,
                            proxy => proxy.EndEnableBackupJobs,
                            new EnableJobParam
                            {
                                IDParam = backups.IDParam,
                                Enable = backups.IsEnabled
                            },
                            null);
                        break;
                    }
                    case JobItemType.Restore:
                    {
                        var restore = jobVm as RestoreJobViewModel;
                        // Same request shape again, sent through the restore enable methods.
                        _adminService.InvokeAsync<EnableJobParam>(
                            proxy => proxy.BeginEnableRestoreJobs,
                            proxy => proxy.EndEnableRestoreJobs,
                            new EnableJobParam
                            {
                                IDParam = restore.IDParam,
                                Enable = restore.IsEnabled
                            },
                            null);
                        break;
                    }
                }
            }
        }
    }
}
