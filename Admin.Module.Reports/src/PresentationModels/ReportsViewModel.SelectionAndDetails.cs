/*
 * Handles the report list's selection and the actions that follow from it. A selection change
 * replaces the tracked selection, marks a lone unread report read, rebuilds the menu and publishes
 * the new count. Marking read or unread calls the admin service asynchronously. On completion it
 * updates the items, clears IsBusy and restarts the timer for a notification refresh. Details,
 * export and print open dialogs through the UI visualizer, and the details dialog is chosen by the
 * report's sender. These members share _selectedItems, _items, _timer and _notificationType with
 * the rest of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Printing;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    public partial class ReportsViewModel
    {
        private void OnSelectionChanged(object obj)
        {
            // Arguments of any other type leave the selection as it was, but the steps below still
            // run.
            if (obj is MapSelectorEventArgs args)
                _selectedItems.ReplaceRange(args.SelectedItems.Cast<ReportItemViewModel>());

            // Selecting a single unread report on a write-mode server marks it read.
            if (_selectedItems.Count == 1)
            {
                var report = _selectedItems.First();
                // A null IsReportRead also counts as unread, since the test is != true; reports
                // for which IsWriteMode is false are left unchanged.
                if (report.IsReportRead != true && IsWriteMode(report))
                    MarkAsRead(new[] { report }, true);
            }

            // The antispam entries of the menu depend on the selection. Raising one command
            // requeries all of them.
            CreateDefaultMenu();
            ShowDetailsCommand.RaiseCanExecuteChanged();

            // Sends the selection size after the replacement; for example three selected reports
            // publish ItemsEvent(3, null).
            _messenger.Publish(new ItemsEvent(_selectedItems.Count, null));
        }

        private void OnMarkAsRead(object obj)
        {
            // MarkAsRead's completion callback clears this busy flag.
            IsBusy = true;
            MarkAsRead(_selectedItems, true);
        }

        private void OnMarkAsUnread(object obj)
        {
            IsBusy = true;
            MarkAsRead(_selectedItems, false);
        }

        private void MarkAsRead(IEnumerable<ReportItemViewModel> reports, bool read)
        {
            // A copy, so a later selection change does not alter the reports updated below.
            var items = reports.ToList();
            // The request carries the IDs of every copied report, but the callback sets the local
            // flag only on those in write mode.
            _adminService.InvokeAsync(c => c.BeginSetReportsAsRead, c => c.EndSetReportsAsRead,
                new ItemPair<IDsParam, bool>(new IDsParam(items.Select(r => r.IDParam)), read), () =>
                {
                    foreach (var report in items.Where(IsWriteMode))
                    {
                        report.IsReportRead = read;
                    }
                    IsBusy = false;
                    // Unread reports feed the notification bar. A burst of calls publishes one
                    // refresh, five seconds after the last one.
                    _notificationType |= NotificationType.Infection | NotificationType.InfoError | NotificationType.Exchange;
                    _timer.Interval = new TimeSpan(0, 0, 5);
                    _timer.Start();
                });
        }

        /// <summary>
        /// Writes the action to the comment of one report.
        /// </summary>
        private void WriteActionToComments(ReportAction reportAction, IDParam idParam)
        {
            // Wraps the single ID in an array and passes it to the overload that takes many IDs.
            WriteActionToComments(reportAction, new[] { idParam });
        }

        /// <summary>
        /// An iterator with a single task: nothing runs until the caller enumerates it. Init runs
        /// only if the created model is an ExportReportsDialogViewModel, and it receives the
        /// current tree item, the selection and all listed reports.
        /// </summary>
        private IEnumerable<Task> ExportReportsTask()
        {
            // The dialog writes the file and closes itself through its own commands.
            yield return _uiVisualizer.ShowDialogModel<IExportReportsDialogViewModel>(this, new UIVisualizerService.DialogOptions
            {
                Buttons = null,
                Title = ResHelper<Res>.Get("ReportsView.mnuItemExportReports"),
                Init = o => (o as ExportReportsDialogViewModel)?.Init(CurrentTreeItem, _selectedItems, _items)
            });
        }

        /// <summary>
        /// Opens the details dialog that fits the first selected report: the JSON viewer for a
        /// unified report, else the dialog of its sender. A report without one that has children
        /// is expanded instead.
        /// </summary>
        private void OnShowDetails(object obj)
        {
            // Only the first selected report counts, so a multi-selection shows one report's
            // details; an empty selection does nothing.
            var report = _selectedItems.FirstOrDefault();
            if (report == null)
                return;

            // Tested before the sender switch, so a unified report from any sender opens the JSON
            // viewer.
            if (report.IsUnifiedReport)
            {
                ShowDetailsDialog<IJsonViewerViewModel>("JsonViewerDialog.Title",
                    o => (o as JsonViewerViewModel)?.UpdateView(report.ExtendedData, report.Sender), new[] { UIVisualizerService.DialogButton.Close });
                return;
            }

            switch (report.Sender)
            {
                case TabReport.Sender.Amsi:
                    ShowDetailsDialog<IAmsiDetailsDialogViewModel>("ReportDetailsDialog.Title",
                        o => (o as IAmsiDetailsDialogViewModel)?.Init(report.ReportItem, CurrentTreeItem), new[] { UIVisualizerService.DialogButton.Close });
                    break;
                case TabReport.Sender.Beast:
                    // The report dialog has no buttons of its own; Ok adds the report to the
                    // whitelist, and the dialog closes once that is done.
                    _uiVisualizer.ShowDialogModel<IBeastDetailsDialogViewModel>(this, new UIVisualizerService.DialogOptions
                    {
                        AllowResize = true,
                        Buttons = new[] { UIVisualizerService.DialogButton.Ok, UIVisualizerService.DialogButton.Cancel },
                        ButtonText = new[] { ResHelper<Res>.Get("BeastReportDetailsDialog.mnuAddToWhitelist"), null },
                        Title = ResHelper<Res>.Get("BeastReportDetailsDialog.Title"),
                        Init = o => (o as IBeastDetailsDialogViewModel)?.Init(report.ReportItem, CurrentTreeItem),
                        Click = (o, button) =>
                        {
                            // Any button other than Ok returns true and lets the dialog close; Ok
                            // returns false and keeps it open while the whitelist call runs.
                            if (button != UIVisualizerService.DialogButton.Ok)
                                return true;
                            (o as BeastDetailsDialogViewModel)?.OnAddToBeastWhitelist();
                            return false;
                        }
                    });
                    break;
                case TabReport.Sender.DeepRay:
                    // Init is called through ?., so if the created model is not of the concrete
                    // type, Init is skipped.
                    ShowDetailsDialog<IDeepRayInfectionPreventedDialogViewModel>("DeepRayInfectionPreventedDialog.Title",
                        o => (o as DeepRayInfectionPreventedDialogViewModel)?.InitView(report.ReportItem), new[] { UIVisualizerService.DialogButton.Close });
                    break;
                case TabReport.Sender.AntiRansomware:
                    // Unlike the cases above, no Close button is passed, so these dialogs close
                    // through their own commands.
                    ShowDetailsDialog<IAntiRansomwareDetailsDialogViewModel>("AntiRansomwareDetailsDialog.Title",
                        o => (o as AntiRansomwareDetailsDialogViewModel)?.InitView(report.ReportItem));
                    break;
                case TabReport.Sender.BehaviourMonitor:
                    ShowDetailsDialog<IBBReportDetailsDialogViewModel>("BBReportDetailsDialog.Title",
                        o => (o as BBReportDetailsDialogViewModel)?.UpdateView(report.ReportItem, CurrentTreeItem));
                    break;
                case TabReport.Sender.AppControl:
                    ShowDetailsDialog<IBlockedApplicationDialogViewModel>("BlockedApplicationDialog.Title",
                        o => (o as BlockedApplicationDialogViewModel)?.UpdateView(report.ReportItem));
                    break;
                case TabReport.Sender.DevCtrl:
                    ShowDetailsDialog<IBlockedDeviceDialogViewModel>("BlockedDeviceDialog.Title",
                        o => (o as BlockedDeviceDialogViewModel)?.Init(report.ReportItem));
                    break;
                case TabReport.Sender.ContentCtrl:
                    // Content control details also receive the report's server and machine names
                    // as a NameParam.
                    ShowDetailsDialog<IBlockedContentDialogViewModel>("BlockedContentDialog.lblTitle",
                        o => (o as BlockedContentDialogViewModel)?.UpdateView(report.ReportItem, new NameParam(report.ServerName, report.MachineName)));
                    break;
                case TabReport.Sender.Firewall:
                    // Firewall details read ExtendedData rather than ReportItem; a report without
                    // a tenant passes a null tenant ID.
                    ShowDetailsDialog<IBlockedApplicationFirewallDialogViewModel>("BlockedApplicationFirewallDialog.Title",
                        o => (o as BlockedApplicationFirewallDialogViewModel)?.UpdateView(report.ExtendedData, report.ServerName, report.Tenant?.Id));
                    break;
                default:
                    // A sender with no dialog and no children does nothing.
                    if (report.HasChildren)
                    {
                        report.IsExpanded = true;
                        LoadChildrenCommand.Execute(report);
                    }
                    break;
            }
        }

        /// <summary>
        /// The private setter means only this class assigns the command.
        /// </summary>
        public System.Windows.Input.ICommand PrintCommand { get; private set; }

        /// <summary>
        /// Prints the listed or the selected reports with the fields chosen in the print dialog.
        /// </summary>
        private void OnPrint(object obj)
        {
            // Selection-only printing is offered just when something is selected. Init casts
            // directly, so a model of another type throws.
            _uiVisualizer.ShowDialogModel<IPrintReportsDialogViewModel>(this, new UIVisualizerService.DialogOptions
            {
                Buttons = new[] { UIVisualizerService.DialogButton.Ok, UIVisualizerService.DialogButton.Cancel },
                Title = ResHelper<Res>.Get("ReportsView.Title"),
                Init = o => ((PrintReportsDialogViewModel)o).PrintOnlySelectionEnabled = _selectedItems.Any(),
                Click = (o, button) =>
                {
                    if (button == UIVisualizerService.DialogButton.Ok && o is PrintReportsDialogViewModel dlg)
                    {
                        // Both choices are copied to a list when Ok is clicked; with 40 listed and
                        // 3 selected reports, PrintAll prints 40 and the other area prints 3.
                        var items = dlg.PrintArea == PrintReportsDialogViewModel.PrintAreaType.PrintAll ? _items.ToList() : _selectedItems.ToList();
                        new PrintHelper(PageOrientation.Portrait, ResHelper<Res>.Get("ReportsView.Title"), new ReportPaginator(items, dlg)).Print();
                    }
                    // Returns true for every button, so the dialog closes after printing as well
                    // as on Cancel.
                    return true;
                }
            });
        }

        /// <summary>
        /// Unless buttons are given, the dialog closes itself through its own commands.
        /// </summary>
        private void ShowDetailsDialog<T>(string titleKey, Action<object> init, UIVisualizerService.DialogButton[] buttons = null) where T : class
        {
            // Every dialog opened this way is resizable. titleKey is looked up in this module's
            // Res when the dialog opens.
            _uiVisualizer.ShowDialogModel<T>(this, new UIVisualizerService.DialogOptions
            {
                AllowResize = true,
                Buttons = buttons,
                Title = ResHelper<Res>.Get(titleKey),
                Init = init
            });
        }
    }
}
