/*
 * Builds the reports view's commands. Each command pairs a handler with a predicate that decides
 * whether it is enabled, based on the current selection (_selectedItems), the loaded list (_items)
 * and per-report write permission through IsWriteMode. Most predicates need a non-empty selection
 * and test every selected report, so a single read-only or ineligible report disables the action
 * for the whole selection. The handlers, IsWriteMode and IsMoveToAntiSpamListEnabled are members
 * of the other parts of this partial class.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
    public partial class ReportsViewModel
    {
        /// <summary>
        /// Assigns every command property in one pass, so each predicate is evaluated later against
        /// whatever selection and list exist at that moment.
        /// </summary>
        private void InitCommands()
        {
            // Whitelisting an exploit needs exploit-protection reports that carry a virus name.
            // The leading Any() matters because All() on an empty selection would return true.
            AddToExploitWhitelistCommand = new DelegateCommand(OnAddToExploitWhitelist,
                o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) &&
                     r.Sender == TabReport.Sender.ExploitProtection && !string.IsNullOrEmpty(r.ReportItem.VirusName)));

            AddToRansomwareWhitelistCommand = new DelegateCommand(OnAddToRansomwareWhitelist,
                o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) &&
                     r.Sender == TabReport.Sender.AntiRansomware && !string.IsNullOrEmpty(r.FileName)));

            BlockKeyboardCommand = new DelegateCommand(OnBlockKeyboard,
                o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) &&
                r.Sender == TabReport.Sender.KeyboardGuard && r.State == TabReport.State.KeyboardAllowed &&
                !string.IsNullOrEmpty(r.ExtendedData)));

            // Reports already in the Deleted state cannot be deleted again, so a mixed selection
            // that includes one disables the command.
            DeleteReportCommand = new DelegateCommand(OnDeleteReport,
                o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) &&
                r.State != TabReport.State.Deleted));

            // Acts on the whole loaded list rather than the selection. It is disabled for Exchange
            // tree nodes and when dependent reports are hidden. The Count > 0 test keeps an empty
            // list from passing, because All() over no items is true.
            DeleteDependentReportsCommand = new DelegateCommand(OnDeleteDependentReports,
                o => !CurrentTreeItem.Current.Type.IsExchangeNode() && !HideDependentReports && _items.Count > 0 &&
                     _items.All(IsWriteMode));

            AddGuardExceptionCommand = new DelegateCommand(OnAddGuardException,
                o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) &&
                r.IsAddGuardExceptionEnabled));

            RemoveVirusCommand = new DelegateCommand(OnCureVirus,
                    o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsRemoveVirusEnabled));

            MoveFileToQuarantineCommand = new DelegateCommand(OnMoveFileToQuarantine,
                    o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsMoveToQuarantineEnabled));

            // Uses the same eligibility flag as moving to quarantine, so both commands are enabled
            // or disabled together.
            DeleteFileCommand = new DelegateCommand(OnDeleteFile,
                    o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsMoveToQuarantineEnabled));

            // Reports flagged as coming from Outlook are excluded from restoring out of
            // quarantine.
            MoveFileFromQuarantineCommand = new DelegateCommand(OnMoveFileFromQuarantine,
                    o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsMoveFileFromQuarantineEnabled &&
                         r.IsOutlookSender == false));

            // Allows exactly one report, and only when its quarantine file is present on the
            // server side (IsQuarFilePresentOnMms).
            DownloadQuarantineFileCommand = new DelegateCommand(OnDownloadQuarantineFile,
                    o => _selectedItems.Count == 1 && _selectedItems.All(r => IsWriteMode(r) && r.ReportItem.IsQuarFilePresentOnMms));

            // Cleaning before restoring adds extra limits to the plain restore rule. It rules out
            // four senders, and it rules out reports whose state is Unknown or FileNoLongerExists.
            CleanAndMoveFileFromQuarantineCommand = new DelegateCommand(OnCleanAndMoveFileFromQuarantine,
                    o => _selectedItems.Any() && _selectedItems.All(r => r.Sender != TabReport.Sender.BehaviourMonitor &&
                         r.Sender != TabReport.Sender.Beast && r.Sender != TabReport.Sender.ExploitProtection &&
                         r.Sender != TabReport.Sender.AntiRansomware && IsWriteMode(r) &&
                         r.IsOutlookSender == false && r.IsMoveFileFromQuarantineEnabled && r.State != TabReport.State.Unknown &&
                         r.State != TabReport.State.FileNoLongerExists));

            DeleteQuarantineFileFromServerCommand = new DelegateCommand(OnDeleteQuarantineFileFromServer,
                    o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.ReportItem.IsQuarFilePresentOnMms));

            DeleteFileAndReportCommand = new DelegateCommand(OnDeleteFileAndReport,
                     o => _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && !string.IsNullOrEmpty(r.QuarFile)));

            // Unlike most commands, Cancel is enabled when at least one selected report is
            // writable, not all of them.
            CancelCommand = new DelegateCommand(OnCancel,
                    o => _selectedItems.Any(IsWriteMode));

            // No predicate is passed for refresh, loading children, time-range selection or
            // selection changes.
            RefreshViewCommand = new DelegateCommand(OnRefresh);

            // Export and print depend only on the list having items, not on the selection or on
            // write mode.
            ExportReportsCommand = new DelegateCommand(OnExportReports, o => _items.Count > 0);

            PrintCommand = new DelegateCommand(OnPrint, o => _items.Count > 0);

            LoadChildrenCommand = new DelegateCommand(OnLoadChildren);

            MarkAsReadCommand = new DelegateCommand(OnMarkAsRead,
                    o => _selectedItems.Any() && _selectedItems.All(IsWriteMode));

            MarkAsUnreadCommand = new DelegateCommand(OnMarkAsUnread,
                    o => _selectedItems.Any() && _selectedItems.All(IsWriteMode));

            SelectTimeRangeCommand = new DelegateCommand(OnSelectTimeRange);

            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);

            ShowDetailsCommand = new DelegateCommand(OnShowDetails,
                o =>
                {
                    // This guard also covers an empty selection, because Any() on no items is
                    // false, so the First() calls below always have an element.
                    if (!_selectedItems.Any(IsWriteMode))
                        return false;

                    // Only the first selected report's sender and unified flag are read.
                    var sender = _selectedItems.First().Sender;
                    var unified = _selectedItems.First().IsUnifiedReport;
                    
                    // A unified first report enables details whatever the selection size: with
                    // three reports selected and the first unified, the result is true. Otherwise
                    // exactly one report must be selected, and it must come from a listed sender
                    // or have children.
                    return (_selectedItems.Count == 1 &&
                           (sender == TabReport.Sender.AppControl ||
                            sender == TabReport.Sender.DevCtrl ||
                            sender == TabReport.Sender.ContentCtrl ||
                            sender == TabReport.Sender.Firewall ||
                            sender == TabReport.Sender.BehaviourMonitor ||
                            sender == TabReport.Sender.AntiRansomware ||
                            sender == TabReport.Sender.DeepRay ||
                            sender == TabReport.Sender.Beast ||
                            sender == TabReport.Sender.Amsi ||
                            _selectedItems.First().HasChildren)) ||
                           unified;
                });

            // Write permission is checked here through _serviceSettings.HasWriteMode on the
            // report's server name rather than through IsWriteMode.
            MoveWebContentUrlToWhitelistCommand = new DelegateCommand(OnMoveUrlToWhitelist,
                o => _selectedItems.Count == 1 && _selectedItems.All(report => report.Sender == TabReport.Sender.ContentCtrl && _serviceSettings.HasWriteMode(report.ServerName)));

            MoveWebContentUrlToBlacklistCommand = new DelegateCommand(OnMoveUrlToBlacklist,
                o => _selectedItems.Count == 1 && _selectedItems.All(report => report.Sender == TabReport.Sender.ContentCtrl && _serviceSettings.HasWriteMode(report.ServerName)));

            // All four anti-spam list commands share one enablement check, so they are always
            // enabled or disabled together.
            MoveAddressToAntiSpamBlacklistCommand = new DelegateCommand(OnMoveAddressToAntiSpamBlacklist,

                o => IsMoveToAntiSpamListEnabled());

            MoveDomainToAntiSpamBlacklistCommand = new DelegateCommand(OnMoveDomainToAntiSpamBlacklist,

                o => IsMoveToAntiSpamListEnabled());

            MoveAddressToAntiSpamWhitelistCommand = new DelegateCommand(OnMoveAddressToAntiSpamWhitelist,

                    o => IsMoveToAntiSpamListEnabled());

            MoveDomainToAntiSpamWhitelistCommand = new DelegateCommand(OnMoveDomainToAntiSpamWhitelist,

                o => IsMoveToAntiSpamListEnabled());

            // Editing a comment only needs some selection; no write-mode check is applied.
            EditCommentCommand = new DelegateCommand(OnEditComment,
                o => _selectedItems.Count >= 1);
        }
    }
}
