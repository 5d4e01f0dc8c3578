/*
 * Supplies the can-execute predicates for the reports grid's commands, deciding from the current
 * selection (_selectedItems) or from the whole loaded list (_items) whether each action is
 * offered. Most predicates need a non-empty selection in which every row passes IsWriteMode plus a
 * sender, state or per-row flag test, so a single read-only row disables the action for the whole
 * selection. Several demand exactly one selected row. The file also holds the callback run when
 * the time-range dialog closes, which copies the chosen range and refreshes the list, and the
 * reset run when a scan-file job finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.StrataView;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Core;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Json;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Reports;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Servers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Menu;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Commands;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Export;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Json;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Services;
using Newtonsoft.Json;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RichTextBoxCommands;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels {
	public partial class ReportsViewModel : PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable {

		/// <summary>
		/// Any() is needed because All() returns true on an empty sequence, so without it an empty
		/// selection would enable the command; the same pairing recurs below.
		/// </summary>
		bool CanOpenDetailsCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.Sender == TabReport.Sender.Guard && !String.IsNullOrEmpty(r.ReportItem.VirusName));
		}

		bool CanOpenUrlCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.Sender == TabReport.Sender.URLFilter && !String.IsNullOrEmpty(r.FileName));
		}

		bool CanOpenScanHistoryCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.Sender == TabReport.Sender.ScanJob && r.State == TabReport.State.Error && !String.IsNullOrEmpty(r.ExtendedData));
		}

		bool CanOpenDetailsCommandEdit(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.State != TabReport.State.Info);
		}

		bool CanExportToCsvCommandExecute(object o) {
			// Looks at every loaded item rather than the selection; Count > 0 plays the role Any()
			// plays elsewhere, and one item failing IsWriteMode disables export for the whole
			// page.
			return CurrentTreeItem.Current.Type.IsExchangeNode() && !HideDependentReports && _items.Count > 0 && _items.All(IsWriteMode);
		}

		bool CanAddSpamFilterMessageExceptionExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsAddGuardExceptionEnabled);
		}

		bool CanExcludeVirusFromReportExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsRemoveVirusEnabled);
		}

		bool CanReScanDetectedFileCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsMoveToQuarantineEnabled);
		}

		bool CanMoveQuarItemToQuarantineCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsMoveToQuarantineEnabled);
		}

		bool CanMoveQuarItemFromQuarantineCommandExecute(object o) {
			// Rows whose IsOutlookSender is true are excluded even when the row allows moving out
			// of quarantine.
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.IsMoveFileFromQuarantineEnabled && !r.IsOutlookSender);
		}

		bool CanMoveInfectedFileToQuarantineCommandExecute(object o) {
			// Count == 1 both rules out an empty selection and limits the action to a single row.
			return _selectedItems.Count == 1 && _selectedItems.All(r => IsWriteMode(r) && r.ReportItem.IsQuarFilePresentOnMms);
		}


		bool CanScanFileCommandExecute(object o) {
			// Allowed only when no selected row comes from the firewall, payload analysis, exploit
			// protection or URL filter senders, and none is in the UnableToMove or UnableToCure
			// state.
			return _selectedItems.Any() && _selectedItems.All(r =>
					r.Sender != TabReport.Sender.Firewall &&
					r.Sender != TabReport.Sender.PayloadAnalysis &&
					r.Sender != TabReport.Sender.ExploitProtection &&
					r.Sender != TabReport.Sender.URLFilter &&
					IsWriteMode(r) &&
					!r.IsOutlookSender &&
					r.IsMoveFileFromQuarantineEnabled &&
					r.State != TabReport.State.UnableToMove &&
					r.State != TabReport.State.UnableToCure);
		}

		bool CanMoveFileFromArchiveToQuarantineCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && r.ReportItem.IsQuarFilePresentOnMms);
		}


		bool CanRestoreInfectedFileToLocationCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(r => IsWriteMode(r) && !String.IsNullOrEmpty(r.QuarFile));
		}

		bool CanDeleteQuarItemFromQuarantineCommandExecute(object o) {
			// Unlike its neighbours, this is enabled when at least one selected row is writable,
			// even if others are read-only.
			return _selectedItems.Any(IsWriteMode);
		}

		bool CanRemoveQuarItemFromListCommandExecute(object o) {
			// Depends only on the list having items, not on the selection or write mode.
			return _items.Count > 0;
		}

		private bool CanFindRelatedCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(IsWriteMode);
		}

		bool CanViewEmailCommandExecute(object o) {
			return _selectedItems.Any() && _selectedItems.All(IsWriteMode);
		}
		
		bool CanViewEventLogCommandExecute(object o) {
			// This gate also guarantees a non-empty selection, so the First() calls below cannot
			// throw.
			if (!_selectedItems.Any(IsWriteMode)) {
				return false;
			}

			var selSender = _selectedItems.First().Sender;
			var selState = _selectedItems.First().State;
			var selIsUnifiedReport = _selectedItems.First().IsUnifiedReport;

			bool selReportFromSapherii =
				selSender == TabReport.Sender.InfectionReportAlert
				|| selSender == TabReport.Sender.InfectionReportForward
				|| selSender == TabReport.Sender.SpamReportAlert
				|| selSender == TabReport.Sender.SpamReportForward
				|| selSender == TabReport.Sender.DlpReportAlert;


			// The non-short-circuit | with selIsUnifiedReport means a unified report qualifies
			// whatever its sender; for example a single ScanJob row with no children and
			// IsUnifiedReport true returns true, while two selected rows always return false.
			return
					(_selectedItems.Count == 1)
					&& ((selReportFromSapherii 
					|| selSender == TabReport.Sender.StorageMonitor
					|| selSender == TabReport.Sender.Firewall
					|| selSender == TabReport.Sender.URLFilter
					|| selSender == TabReport.Sender.PayloadAnalysis
					|| selSender == TabReport.Sender.AvClient
					|| _selectedItems.First().HasChildren)
					| selIsUnifiedReport);

		}

		private bool CanGenerateReportCommandExecute(object o) {
			// Write access is checked per server through _serviceSettings.HasWriteMode on the
			// row's ServerName, and only AvClient rows qualify.
			return ((ICollection)_selectedItems).Count == 1 && _selectedItems.All(report => report.Sender == TabReport.Sender.AvClient && _serviceSettings.HasWriteMode(report.ServerName));
		}

		private bool CanRescanReportCommandExecute(object o) {
			return ((ICollection)_selectedItems).Count == 1 && _selectedItems.All(report => report.Sender == TabReport.Sender.AvClient && _serviceSettings.HasWriteMode(report.ServerName));
		}

		private bool CanMoveToAntiSpamListButtonExecute(object o) {
			// The four anti-spam list commands share this helper, so they are always enabled or
			// disabled together.
			return IsMoveToAntiSpamListEnabled();
		}

		private bool CanMoveToSpamListButtonExecute(object o) {
			return IsMoveToAntiSpamListEnabled();
		}

		private bool CanMoveToVDBListButtonExecute(object o) {
			return IsMoveToAntiSpamListEnabled();
		}

		private bool CanMoveToGoodListButtonExecute(object o) {
			return IsMoveToAntiSpamListEnabled();
		}

		private bool CanShowPropertiesExecute(object o) {
			// No write-mode check, so read-only rows can still show their properties.
			return (_selectedItems.Count >= 1);
		}


		/// <summary>
		/// Returns true in every case; a non-commit button leaves the current range untouched.
		/// </summary>
		private bool FilterApplied(object o, UIVisualizerService.DialogButton b) {
			if (!b.IsCommit())
				return true;

			// If the dialog object is not a SelectTimeRangeDialogViewModel, the range type falls
			// back to its default and both dates become null before the refresh.
			TimeRangeType = (o as SelectTimeRangeDialogViewModel)?.TimeRangeType ?? default(TimeRangeItem);
			DateFrom = (o as SelectTimeRangeDialogViewModel)?.DateFrom;
			DateTo = (o as SelectTimeRangeDialogViewModel)?.DateTo;
			// Reloads the list so the new range takes effect immediately.
			OnRefresh(null);

			return true;
		}

		/// <summary>
		/// Clears the busy flag and sets _taskId back to Guid.Empty, leaving no scan job tracked.
		/// </summary>
		void ProcessScanFileJobFinished() {
			IsBusy = false;
			_taskId = Guid.Empty;
		}


	}

}
