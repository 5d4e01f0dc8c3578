/*
 * Deletes quarantine files and reports, and loads a report's child entries, for the reports grid.
 * Command handlers start a sequence of tasks through the admin service. The UI sequence skips an
 * empty selection, sets IsBusy and, for deleting a file and its report, asks for confirmation
 * first. It then runs the work sequence that calls the server. Both work sequences send only
 * selected reports whose server is in write mode, and results reach the shared _items collection,
 * report states and the view through completion callbacks.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;

using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;

using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    public partial class ReportsViewModel : PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable
    {
        /// <summary>
        /// Private setters mean only code in ReportsViewModel, in any part of this partial class,
        /// can assign these commands.
        /// </summary>
        public ICommand AddToExploitWhitelistCommand { get; private set; }
        public ICommand DeleteReportCommand { get; private set; }
        public ICommand DeleteDependentReportsCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand SelectTimeRangeCommand { get; private set; }
        public ICommand AddGuardExceptionCommand { get; private set; }
        public ICommand RemoveVirusCommand { get; private set; }
        public ICommand MoveFileToQuarantineCommand { get; private set; }
        public ICommand DeleteFileCommand { get; private set; }
        public ICommand DeleteQuarantineFileFromServerCommand { get; private set; }
        public ICommand DownloadQuarantineFileCommand { get; private set; }
        public ICommand MoveFileFromQuarantineCommand { get; private set; }
        public ICommand CleanAndMoveFileFromQuarantineCommand { get; private set; }
        public ICommand DeleteFileAndReportCommand { get; private set; }
        public ICommand BlockKeyboardCommand { get; private set; }
        public ICommand AddToRansomwareWhitelistCommand { get; private set; }
        public ICommand RefreshViewCommand { get; private set; }
        public ICommand ExportReportsCommand { get; private set; }
        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand SortingCommand { get; private set; }
        public ICommand MarkAsReadCommand { get; private set; }
        public ICommand MarkAsUnreadCommand { get; private set; }
        public ICommand ShowDetailsCommand { get; private set; }
        public ICommand LoadChildrenCommand { get; private set; }
        public ICommand MoveWebContentUrlToWhitelistCommand { get; private set; }
        public ICommand MoveWebContentUrlToBlacklistCommand { get; private set; }
        public ICommand MoveAddressToAntiSpamBlacklistCommand { get; private set; }
        public ICommand MoveAddressToAntiSpamWhitelistCommand { get; private set; }
        public ICommand MoveDomainToAntiSpamBlacklistCommand { get; private set; }
        public ICommand MoveDomainToAntiSpamWhitelistCommand { get; private set; }
        public ICommand EditCommentCommand { get; private set; }

        /// <summary>
        /// Each yield return hands a task to the caller that enumerates this sequence. The comment
        /// edit, the action log and the final refresh run only after the caller resumes the
        /// sequence past the earlier steps.
        /// </summary>
        private IEnumerable<Task> DeleteQuarantineFileTaskFromServer()
        {
            // Only reports on servers in write mode that are not from Exchange get their server
            // quarantine files deleted and their comments edited.
            var reports = _selectedItems.Where(j => _serviceSettings.HasWriteMode(j.ServerName) && !j.Sender.IsExchange()).ToList();

            // The IDs come from the filtered reports. The file names come from every selected item
            // with a non-empty QuarFile, keyed by ServerName.
            yield return _adminService.InvokeAsync(
                m => m.BeginDeleteQuarantaineFile, m => m.EndDeleteQuarantaineFile, new DeleteReportsParam
                {
                    IDs = new IDsParam(reports.Select(item => item.IDParam)),

                    QuarFilesToDeleteFromServer = new NamesParam(_selectedItems.Where(item => !string.IsNullOrEmpty(item.QuarFile)).ToDictionaryEx(
                        (item) => item.ServerName,
                        (item) => item.QuarFile))
                },
                () =>
                {
                    // Runs from the delete call's completion callback. The refresh at the end of
                    // the sequence repeats it once the comments and the action log are written.
                    RefreshViewCommand.Execute(null);
                });
            // Only the same filtered reports get the localized comment about the server quarantine
            // file being deleted, so the excluded reports keep their comments.
            yield return _adminService.InvokeAsync(
                m => m.BeginEditComments, m => m.EndEditComments, new Database.Infrastructure.Report.EditCommentsParam()
                {
                    Comment = ResHelper<Res>.Get("ReportsView.ServerQuarFileDeleted"),

                    IdParams = reports.Select(item => item.IDParam).ToList()
                });
            WriteActionToComments(ReportAction.DeleteServerQuarantineFile, reports.Select(x => x.IDParam));

            RefreshViewCommand.Execute(null);
        }

        /// <summary>
        /// Non-Exchange reports on write-mode servers are removed, while Exchange reports there are
        /// only marked deleted. Both sets get client quarantine deletion jobs. Example: with A
        /// (write mode, non-Exchange), B (write mode, Exchange) and C (no write mode) selected, A
        /// leaves _items, B gets State.Deleted and C is neither sent nor changed.
        /// </summary>
        private IEnumerable<Task> DeleteFileAndReportTask()
        {
            var reportsToRemove = _selectedItems.Where(j => _serviceSettings.HasWriteMode(j.ServerName) && !j.Sender.IsExchange()).ToList();
            var reportsToMark = _selectedItems.Where(j => _serviceSettings.HasWriteMode(j.ServerName) && j.Sender.IsExchange()).ToList();

            yield return _adminService.InvokeAsync(
                m => m.BeginDeleteReports, m => m.EndDeleteReports, new DeleteReportsParam
                {
                    IDs = new IDsParam(reportsToRemove.Select(item => item.IDParam)),

                    ReportIDsToMarkAsDeleted = new IDsParam(reportsToMark.Select(item => item.IDParam)),
                    ReportIDsForDeleteQuarFileFromClientJobs = new IDsParam(reportsToRemove.Union(reportsToMark).Select(r => r.IDParam)),

                    QuarFilesToDeleteFromServer = new NamesParam(_selectedItems.Where(item => !string.IsNullOrEmpty(item.QuarFile)).ToDictionaryEx(
                        (item) => item.ServerName,
                        (item) => item.QuarFile))
                },
                () =>
                {
                    // Local changes are applied only in the completion callback, after the server
                    // call returns, and they mirror the two ID lists sent in the request.
                    _items.RemoveRange(reportsToRemove);
                    foreach (var r in reportsToMark)
                    {
                        r.State = State.Deleted;
                    }
                });
        }

        private void OnDeleteQuarantineFileFromServer(object obj)
        {
            // Starts the UI sequence without awaiting it. Unlike OnDeleteFileAndReport, this
            // deletion shows no confirmation dialog.
            _adminService.InvokeAsync(UIDeleteQuarantineFileFromServer());
        }

        private void OnDeleteFileAndReport(object obj)
        {
            _adminService.InvokeAsync(UIDeleteFileAndReportTask());
        }

        private IEnumerable<Task> UIDeleteQuarantineFileFromServer()
        {
            // With an empty selection the sequence yields nothing, so IsBusy stays unchanged and
            // no server call is made.
            if (_selectedItems.Count > 0)
            {
                IsBusy = true;
                // IsBusy is cleared in the completion callback of the whole work sequence, not
                // when this step is yielded.
                yield return _adminService.InvokeAsync(DeleteQuarantineFileTaskFromServer(), 
                    () => IsBusy = false);
            }
        }

        private IEnumerable<Task> UIDeleteFileAndReportTask()
        {
            if (_selectedItems.Count > 0)
            {
                // Only the dialog task is yielded. The deletion starts from the dialog callback,
                // so this sequence does not wait for the deletion to finish.
                yield return _uiVisualizer.ShowYesNo(
                    ResHelper<Res>.Get("ReportsView.ConfirmDeleteFileAndReport"),
                    CustomDialogIcons.Question,
                    (r) =>
                    {
                        // Any result other than Yes leaves IsBusy unchanged and sends nothing to
                        // the server.
                        if (r == CustomDialogResults.Yes)
                        {
                            IsBusy = true;
                            _adminService.InvokeAsync(DeleteFileAndReportTask(),
                                () => IsBusy = false);
                        }
                    });
            }
        }

        /// <summary>
        /// Makes the item the only selected report, then fills its Children either from the unified
        /// report's cache or from the server. An argument that is not a ReportItemViewModel is
        /// ignored.
        /// </summary>
        private void OnLoadChildren(object obj)
        {
            if (obj is ReportItemViewModel model)
            {
                SelectedReportItems.ReplaceRange(new[] { model });

                // Unified reports from AdvFilterHealthCheck or ExchangeAntiSpam take their
                // children from CachedChildren and return without a server call.
                if (model.Sender == Sender.AdvFilterHealthCheck || model.Sender == Sender.ExchangeAntiSpam)
                {
                    if (model.IsUnifiedReport)
                    {
                        model.Children.ReplaceRange(model.UnifiedReportWrapper.CachedChildren);
                        return;
                    }
                }

                // Unified reports from other senders match neither branch, so their Children stay
                // as they are.
                if (!model.IsUnifiedReport)
                {
                    IsBusy = true;
                    _adminService.InvokeAsync<IDParam, List<ReportItem>>(
                    m => m.BeginLoadReportChildren, m => m.EndLoadReportChildren, model.IDParam,
                    (r) =>
                    {
                        IsBusy = false;
                        // A null result still clears IsBusy but keeps the existing Children.
                        if (r != null)
                        {
                            model.Children.ReplaceRange(r);
                        }
                    });
                }
            }
        }
    }
}
