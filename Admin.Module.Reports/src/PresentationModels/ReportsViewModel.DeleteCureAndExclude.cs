/*
 * Runs the delete, cure, keyboard-block and guard-exception actions for reports selected in the
 * grid. Multi-step flows are iterator methods that yield one Task at a time, such as a dialog or a
 * server call, and are handed to _adminService.InvokeAsync, so each step can read flags set by the
 * one before it. Server calls go through Begin/End pairs with a completion callback that updates
 * the item states and the cached _items list and clears IsBusy. Block, cure and guard-exception
 * actions also stamp an action marker into the report comments through WriteActionToComments.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using System.IO;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using EditCommentsParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EditCommentsParam;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    public partial class ReportsViewModel : PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable
    {
        /// <summary>
        /// Chooses which selected reports to delete and then sends one delete request. Reports with
        /// no quarantine file are always queued. Reports with one ask the user first, unless an
        /// earlier answer chose "use for all" or cancelled. After a cancel, later quarantined
        /// reports are skipped, but reports already accepted and reports with no quarantine file
        /// are still deleted.
        /// </summary>
        private IEnumerable<Task> DeleteTask()
        {
            yield return _uiSync.Execute(() => IsBusy = true);

            var removeItems = new List<ReportItemViewModel>();
            var deleteAll = false;
            var cancel = false;
            // Only reports that pass IsWriteMode are considered.
            foreach (var item in _selectedItems.Where(IsWriteMode))
            {
                if (!string.IsNullOrEmpty(item.QuarFile))
                {
                    var removeItem = false;
                    if (!cancel)
                    {
                        if (deleteAll)
                        {
                            removeItem = true;
                        }
                        else
                        {
                            // Yielding the dialog task pauses the loop until the dialog closes, so
                            // the flags set in Click are in place before removeItem is checked
                            // below. Exchange mail reports show only the file name part of the
                            // cleaned path.
                            yield return _uiVisualizer.ShowDialogModel<IDeleteQuarantineReportDialogViewModel>(this, new UIVisualizerService.DialogOptions
                            {
                                Buttons = null,
                                Title = ResHelper<Res>.Get("ReportsView.toolTipDeleteReport"),
                                Init = o => (o as IDeleteQuarantineReportDialogViewModel)?.Init(item.Sender.IsExchange() ? 
                                            string.Format(ResHelper<Res>.Get("ReportsView.msgConfirmDeleteMail"), Path.GetFileName(item.FileName.GetValidFileName()), item.MachineName) :
                                            string.Format(ResHelper<Res>.Get("ReportsView.msgConfirmDelete"), item.FileName, item.MachineName)),
                                Click = (o, button) =>
                                {
                                    var viewModel = (o as DeleteQuarantineReportDialogViewModel);
                                    // UseForAllReports affects only later reports; whether this
                                    // report is removed still depends on RemoveReport.
                                    if ((o as DeleteQuarantineReportDialogViewModel).Cancel) cancel = true;
                                    if (viewModel.RemoveReport) removeItem = true;
                                    if (viewModel.UseForAllReports) deleteAll = true;
                                    return true;
                                }
                            });
                        }
                    }

                    if (removeItem)
                    {
                        removeItems.Add(item);
                    }
                
                }
                else
                {
                    removeItems.Add(item);
                }
            
            }

            // Nothing was chosen, so the busy state is cleared and no request is sent.
            if (!removeItems.Any())
            {
                yield return _uiSync.Execute(() => IsBusy = false);
            }
            else
            {
                // Groups the IDs by the parent report's server name, and puts each child's ID
                // under its parent's server. Example: report 5 on S1 with children 6 and 7, plus
                // report 9 on S1, gives S1 → [5, 6, 7, 9], which becomes four (S1, id) pairs in
                // idsParam.
                var dictStateIds = removeItems.Select(i => i.ReportItem.IDParam.ServerName).Distinct().ToDictionary(item => item, item => new List<int>());
                foreach (var removeItem in removeItems)
                {
                    dictStateIds[removeItem.ReportItem.IDParam.ServerName].Add(removeItem.IDParam.ID);
                    foreach (var child in removeItem.Children)
                    {
                        dictStateIds[removeItem.ReportItem.IDParam.ServerName].Add(child.IDParam.ID);
                    }
                }

                var idsParam = new IDsParam(dictStateIds.SelectMany(kvp => kvp.Value.Select(v => new IDParam(kvp.Key, v))));
                // Quarantined reports are also listed on their own, once by ID for the client jobs
                // and once as server name → quarantine file, so the server can remove those files
                // as well.
                yield return _adminService.InvokeAsync<DeleteReportsParam>(clt => clt.BeginDeleteReports, clt => clt.EndDeleteReports, new DeleteReportsParam
                {
                    IDs = idsParam,
                    ReportIDsForDeleteQuarFileFromClientJobs = new IDsParam(removeItems.Where(item => !string.IsNullOrEmpty(item.QuarFile)).Select(item => item.IDParam)),
                    QuarFilesToDeleteFromServer = new NamesParam(removeItems.Where(item => !string.IsNullOrEmpty(item.QuarFile)).ToDictionaryEx(item => item.ServerName, item => item.QuarFile))
                },
                    () =>
                    {
                        // If pages follow the current one, the page is reloaded so the later rows
                        // move up. On the last page the rows are removed locally and the new count
                        // is published instead.
                        if (PageCount > PageIndex)
                        {
                            _uiSync.Execute(
                                () => OnRefresh(null));
                        }
                        else
                        {
                            _items.RemoveRange(removeItems);
                            _messenger.Publish(new ItemsEvent(0, _items.Count), false);

                            _uiSync.Execute(() => IsBusy = false);
                        }
                    });
            }
        }

        /// <summary>
        /// Sends one block request for every selected report. The callback enumerates
        /// _selectedItems when the call completes, marks each item as blocked by the admin and
        /// writes an auditing entry to the server log for each.
        /// </summary>
        private void OnBlockKeyboard(object obj)
        {
            IsBusy = true;
            _adminService.InvokeAsync<IDsParam>(clt => clt.BeginBlockKeyboard, clt => clt.EndBlockKeyboard, new IDsParam(_selectedItems.Select(report => report.IDParam)),
                () =>
                {
                    foreach (var item in _selectedItems)
                    {
                        item.State = State.KeyboardBlockedByAdmin;

                        var report = new AuditingData(AuditingDataType.KeyboardGuard, item.MachineName, NetgroupType.Client) { Server = item.ServerName, NetgroupId = item.IDParam.ID };
                        var kbguardinfo = new KeyboardGuardInfo(item.ExtendedData);
                        // Uses the keyboard vendor from ExtendedData, or the report's file name
                        // when the vendor is blank.
                        report.Data.Add("KeyboardGuardBlockKeyboard", (string.IsNullOrWhiteSpace(kbguardinfo.Vendor)) ? item.FileName : kbguardinfo.Vendor);
                        _adminService.InvokeAsync<AuditingData>(clt => clt.BeginPutAuditingIntoServerLog, clt => clt.EndPutAuditingIntoServerLog, report, null);
                    }
                    IsBusy = false;
                });
            // Runs right after the request is issued, without waiting for it to complete.
            WriteActionToComments(ReportAction.BlockKeyboard);
        }

        /// <summary>
        /// Tags reports with a comment of the form "##DALNOLIOReportAction" + numeric action +
        /// "#User#" + login name + "##". For example, action value 3 and user admin give
        /// "##DALNOLIOReportAction3#User#admin##". When idParams is null, the current selection is
        /// used.
        /// </summary>
        private void WriteActionToComments(ReportAction reportAction, IEnumerable<IDParam> idParams = null)
        {
            idParams = idParams == null ? _selectedItems.Select(x => x.IDParam) : idParams;
            _adminService.InvokeAsync<EditCommentsParam>(clt => clt.BeginEditComments, clt => clt.EndEditComments, new EditCommentsParam()
            {
                Comment = string.Format("{0}{1}{2}{3}{4}", "##DALNOLIOReportAction", (int)reportAction, "#User#", _settings.LastServerLogin.Username, "##"),
                IdParams = idParams.ToList()
            }, null);
            // The refresh is started right after the comment edit is sent, without waiting for
            // that call to complete.
            RefreshViewCommand.Execute(null);
        }

        private void OnDeleteReport(object obj)
        {
            // Keyboard events for any key other than Delete are ignored; any other argument goes
            // straight to the confirmation.
            if (obj is MapKeyboardEventArgs && (obj as MapKeyboardEventArgs).Key != Key.Delete) return;

            _adminService.InvokeAsync(UIDeleteReportTask(), null);
        }

        /// <summary>
        /// Asks for a generic delete confirmation, and on Yes runs DeleteTask as a nested sequence.
        /// DeleteTask then asks again for each quarantined report.
        /// </summary>
        private IEnumerable<Task> UIDeleteReportTask()
        {
            var delete = false;
            yield return _uiVisualizer.ShowYesNo(ResHelper<ControlsRes>.Get("Common.ConfirmDelete"), UIVisualizerService.CustomDialogIcons.Warning,
                r => delete = r == UIVisualizerService.CustomDialogResults.Yes);

            if (delete)
            {
                yield return _adminService.InvokeAsync(DeleteTask(), () => { });
            }
        }

        /// <summary>
        /// IsBusy is cleared by the completion callback passed with the task sequence.
        /// </summary>
        private void OnDeleteDependentReports(object o)
        {
            IsBusy = true;
            _adminService.InvokeAsync(DeleteDependentReportsTask(), () => IsBusy = false);
        }

        private IEnumerable<Task> DeleteDependentReportsTask()
        {
            var res = UIVisualizerService.CustomDialogResults.No;
            yield return _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("ReportsView.dlgDeleteDependentReports"), UIVisualizerService.CustomDialogIcons.Warning,
                r => res = r
                );


            if (res == UIVisualizerService.CustomDialogResults.Yes)
            {
                // Takes rows from the current items of _itemsSource, not from the selection, and
                // keeps the ones that pass IsWriteMode and are flagged dependent.
                var dependentItems = _itemsSource.GetCurrentItems<ReportItemViewModel>()
            .Where(r => IsWriteMode(r) && r.ReportItem.IsDependent)
            .ToList();

                if (dependentItems.Any())
                {
                    IsBusy = true;
                    // This request carries only the rows' own IDs, with no child IDs and no
                    // quarantine-file lists. The deleted rows are then removed locally without
                    // reloading the page.
                    yield return _adminService.InvokeAsync<DeleteReportsParam>(clt => clt.BeginDeleteReports, clt => clt.EndDeleteReports, new DeleteReportsParam()
                    {
                        IDs = new IDsParam(dependentItems.Select(item => item.IDParam))
                    },
                        () =>
                        {
                            _items.RemoveRange(dependentItems);

                            IsBusy = false;
                        });
                }
            }
        }

        /// <summary>
        /// Asks the server to cure all selected reports. Once it accepts, each selected report and
        /// all its children are shown as being cured.
        /// </summary>
        private void OnCureVirus(object o)
        {
            IsBusy = true;
            _adminService.InvokeAsync<IDsParam>(clt => clt.BeginReportActionCureVirus, clt => clt.EndReportActionCureVirus, new IDsParam(_selectedItems.Select(report => report.IDParam)),
                () =>
                {
                    foreach (var item in _selectedItems)
                    {
                        foreach (var child in item.Children)
                        {
                            child.State = State.VirRemoving;
                        }
                        item.State = State.VirRemoving;
                    }
                    IsBusy = false;
                });
            WriteActionToComments(ReportAction.CureVirus);
        }

        /// <summary>
        /// The comment marker is written as soon as the task is started, not after the exception
        /// has been added.
        /// </summary>
        private void OnAddGuardException(object obj)
        {
            _adminService.InvokeAsync(AddGuardExceptionTask(), null);
            WriteActionToComments(ReportAction.AddGuardException);
        }

    }
}
