/*
 * Runs the context actions of the report grid on the current selection: editing comments, adding
 * entries to the exploit, ransomware and anti-spam lists, opening the blocked-content dialog for a
 * URL, picking a time range, switching the client tree node and cancelling a running task. Most
 * actions read _selectedItems, send a request through _adminService.InvokeAsync and then record
 * the action with WriteActionToComments or reload the list. The two whitelist actions first ask
 * for a yes/no confirmation and, once the server call completes, write an auditing entry to the
 * server log. The anti-spam request sets IsBusy, and its completion callback clears it again;
 * OnCancel also clears it.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using EditCommentsParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EditCommentsParam;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabExchangespamfilterlist;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels
{
	public partial class ReportsViewModel : Controls.ViewModels.PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable
	{
		#region Other
		private void OnEditComment(object obj)
		{
			// The ids are captured when the dialog opens, so Init and the later request use the
			// same selection even if the grid selection changes while the dialog is shown.
			var parameters = _selectedItems.Select(x => x.IDParam).ToList();

			_uiVisualizer.ShowDialogModel<IEditCommentDialogViewModel>(this, new UIVisualizerService.DialogOptions
			{
				AllowResize = false,
				Buttons = new[] { UIVisualizerService.DialogButton.Ok, UIVisualizerService.DialogButton.Cancel },
				Init = (o) => (o as EditCommentDialogViewModel)?.Init(parameters),
				Title = Controls.Helpers.ResHelper<Res>.Get("ReportsView.mnuEditComment"),
				Click = (o, button) =>
				{
					var dialog = o as EditCommentDialogViewModel;

					// The empty check runs on the untrimmed text. Cancel, or Ok with an empty
					// comment, sends nothing and only closes the dialog.
					if (button == UIVisualizerService.DialogButton.Ok && !string.IsNullOrEmpty(dialog.Comment))
					{
						_adminService.InvokeAsync<EditCommentsParam>(wc => wc.BeginEditComments, wc => wc.EndEditComments, new EditCommentsParam { Comment = dialog.Comment.Trim(), IdParams = parameters }, null
						);

						// No completion callback is passed, so the refresh starts right after the
						// request is issued and does not wait for the server to store the comment.
						RefreshViewCommand.Execute(null);
					}
					// Returning true closes the dialog for both buttons.
					return true;
				}
			});
		}

		private void OnAddToExploitWhitelist(object obj)
		{
			_uiVisualizer.ShowYesNo(Controls.Helpers.ResHelper<Res>.Get("ReportsView.confirmWhitelistEntry"), UIVisualizerService.CustomDialogIcons.Question, (r) =>
			{
				if (r == UIVisualizerService.CustomDialogResults.Yes)
				{
					// Only items with a virus name are sent to the server, but the auditing loop
					// below adds details for every selected item.
					_adminService.InvokeAsync(wc => wc.BeginAddToExploitWhitelist, wc => wc.EndAddToExploitWhitelist, new IDsParam(_selectedItems.Where(item => !string.IsNullOrEmpty(item.VirusName)).Select(item => item.IDParam)),
						() => // completed
						{
							// The audit entry is tied to the all-MMS node. It takes its server
							// name from the first selected item with a non-blank one; otherwise
							// Server keeps the default set by AuditingData.
							var audEntry = new AuditingData(AuditingDataType.ExploitProtectionWhiteListAdded, "TreeNodeAllMms", NetgroupType.AllMms);
							var report = _selectedItems.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.ServerName));
							if (report != null)
								audEntry.Server = report.ServerName;
							// Keys count from zero, so three selected items give "0", "1" and "2".
							// The ransomware action numbers its keys from one.
							int i = 0;
							foreach (ReportItemViewModel rp in _selectedItems)
							{
								var details =
									ReportItemToDirectoryConverter.GetAuditingExploitProtectionInfo(rp.ReportItem);
								audEntry.Data.Add($"{i++}", details);
							}

							_adminService.InvokeAsync(wc => wc.BeginPutAuditingIntoServerLog, wc => wc.EndPutAuditingIntoServerLog, audEntry);
						}
					);

					// This is called right after the request is issued, not from its completion
					// callback, and it passes null instead of a single report id.
					WriteActionToComments(ReportAction.AddToExploitWhitelist, null);
				}
			});
		}

		private void OnAddToRansomwareWhitelist(object obj)
		{
			_uiVisualizer.ShowYesNo(Controls.Helpers.ResHelper<Res>.Get("ReportsView.confirmWhitelistEntry"), UIVisualizerService.CustomDialogIcons.Question, (r) =>
			{
				if (r == UIVisualizerService.CustomDialogResults.Yes)
				{
					// Unlike the exploit action, all selected items are sent, without a virus-name
					// filter.
					_adminService.InvokeAsync(wc => wc.BeginAddToAntiRansomwareWhitelist, wc => wc.EndAddToAntiRansomwareWhitelist, new IDsParam(_selectedItems.Select(item => item.IDParam)),
						() => // completed
						{
							var audEntry = new AuditingData(AuditingDataType.AntiRansomwareWhiteListAdded, "TreeNodeAllMms", NetgroupType.AllMms);
							var report = _selectedItems.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.ServerName));
							if (report != null)
								audEntry.Server = report.ServerName;

							// Each selected item's folder becomes one numbered entry, so folders A
							// and B are stored as "1" → A and "2" → B.
							var folder = _selectedItems.Select(item => item.Folder).ToList();
							for (var index = 0; index < folder.Count; index++)
								audEntry.Data.Add($"{index + 1}", folder[index]);

							_adminService.InvokeAsync(wc => wc.BeginPutAuditingIntoServerLog, wc => wc.EndPutAuditingIntoServerLog, audEntry);
						}
					);

					WriteActionToComments(ReportAction.AddToRansomwareWhitelist, null);
				}
			});
		}

		/// <summary>
		/// MoveToAntiSpamlist sends one NameParam built from the first item. Requiring exactly one
		/// distinct NameParam keeps all entries on that target. Every item must also be a mail
		/// report with a sender address on a server in write mode.
		/// </summary>
		private bool IsMoveToAntiSpamListEnabled()
		{
			return _selectedItems.Any() && _selectedItems
					.All(report => _serviceSettings.HasWriteMode(report.ServerName) &&
									report.Sender == Sender.Mail &&
									!string.IsNullOrEmpty(report.EmailSenderAddress)) &&
					_selectedItems.Select(r => r.NameParam).Distinct().Count() == 1;
		}

		private void OnMoveAddressToAntiSpamBlacklist(object obj)
		{
			MoveToAntiSpamlist(false, ListType.Blacklist);
			// First() depends on the non-empty selection that IsMoveToAntiSpamListEnabled
			// requires; on an empty selection it would throw.
			WriteActionToComments(ReportAction.MoveSenderAddressToAntiSpamBlacklist, _selectedItems.First().ReportItem.IDParam);
		}

		private void OnMoveDomainToAntiSpamBlacklist(object obj)
		{
			MoveToAntiSpamlist(true, ListType.Blacklist);
			WriteActionToComments(ReportAction.MoveSenderDomainToAntiSpamBlacklist, _selectedItems.First().ReportItem.IDParam);
		}

		private void OnMoveAddressToAntiSpamWhitelist(object obj)
		{
			MoveToAntiSpamlist(false, ListType.Whitelist);
			WriteActionToComments(ReportAction.MoveSenderAddressToAntiSpamWhitelist, _selectedItems.First().ReportItem.IDParam);
		}

		private void OnMoveDomainToAntiSpamWhitelist(object obj)
		{
			MoveToAntiSpamlist(true, ListType.Whitelist);
			WriteActionToComments(ReportAction.MoveSenderDomainToAntiSpamWhitelist, _selectedItems.First().ReportItem.IDParam);
		}

		private void MoveToAntiSpamlist(bool truncate, ListType listType)
		{
			var serverName = _selectedItems.First().ServerName;
			var machineName = _selectedItems.First().MachineName;

			// IsBusy is cleared only by the completion callback passed to InvokeAsync below, or by
			// OnCancel.
			base.IsBusy = true;

			// Duplicates are not removed, so two senders from the same domain put that domain into
			// the list twice.
			List<string> listEntries = truncate ?
				_selectedItems.Select(item => item.EmailSenderAddress.Split('@').Last()).ToList() :
				_selectedItems.Select(item => item.EmailSenderAddress).ToList();

			_adminService.InvokeAsync(x => x.BeginAddToAntiSpamBlackWhitelist, x => x.EndAddToAntiSpamBlackWhitelist, new AddToAntiSpamBlackWhitelistParam
			{
				NameParam = new NameParam(serverName, machineName),
				ListType = listType,
				ListEntries = listEntries
			}, () => base.IsBusy = false);
		}

		private void OnSelectTimeRange(object obj)
		{
			_uiVisualizer.ShowDialogModel<Controls.ViewModels.ISelectTimeRangeDialogViewModel>(this, new UIVisualizerService.DialogOptions
			{
				Title = Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.SelectTimeRange"),
				Buttons = new[] { UIVisualizerService.DialogButton.Ok, UIVisualizerService.DialogButton.Cancel },
				Init = (o) =>
				{
					// A failed cast leaves dialog null. A null DateFrom or DateTo leaves the
					// dialog's own default for that bound.
					Controls.ViewModels.SelectTimeRangeDialogViewModel dialog = o as Controls.ViewModels.SelectTimeRangeDialogViewModel;
					if (DateFrom != null)
						dialog.DateFrom = DateFrom.Value;
					if (DateTo != null)
						dialog.DateTo = DateTo.Value;
					dialog.TimeRangeType = TimeRangeType;
				},
				Click = (o, button) =>
				{
					// A model of another type returns false, which keeps the dialog open.
					if (!(o is Controls.ViewModels.SelectTimeRangeDialogViewModel dialog))
						return false;
					// Cancel closes the dialog and keeps the current range.
					if (button == UIVisualizerService.DialogButton.Cancel)
						return true;
					if (button == UIVisualizerService.DialogButton.Ok && dialog.IsValid())
					{
						DateFrom = dialog.DateFrom;
						DateTo = dialog.DateTo;
						TimeRangeType = dialog.TimeRangeType;
						NotifyPropertyChanged(nameof(DateFrom), nameof(DateTo));
						// The list is loaded again for the new range.
						OnRefresh(null);
					}
					else
					{
						// On invalid input, only the range type is taken over and false is
						// returned, so the dialog stays open. DateFrom and DateTo keep their
						// previous values.
						TimeRangeType = dialog.TimeRangeType;
						return false;
					}
					return true;
				}
			});
		}

		public override void OnClientTreeSelected(ClientTreeSelectedEvent e)
		{
			// The parameter is deep-cloned so that later changes to the event's object do not
			// change CurrentTreeItem. Paging goes back to the first page for the new node.
			CurrentTreeItem = e.Param.DeepClone();
			PageIndex = 1;

			// The menu, columns and visibility flags depend on the node, so they are rebuilt
			// before reloading.
			CreateDefaultMenu();
			SetColumns();
			NotifyPropertyChanged(nameof(GridSettingsName));
			NotifyPropertyChanged(nameof(SpamProbabilityVisible), nameof(EmailSenderAddressVisible));
			// The reload runs last, so it uses the new node and page index.
			OnRefresh(null);
		}

		private void OnMoveUrlToWhitelist(object obj)
		{
			// SingleOrDefault returns null on an empty selection, which ends the method, and
			// throws InvalidOperationException when more than one item is selected.
			var report = _selectedItems.SingleOrDefault();
			if (report == null)
				return;
			_uiVisualizer.ShowDialogModel<IBlockedContentDialogViewModel>(this, new UIVisualizerService.DialogOptions
			{
				AllowResize = true,
				Buttons = null,
				Title = Controls.Helpers.ResHelper<Res>.Get("BlockedContentDialog.lblTitle"),
				Init = (o) =>
					(o as BlockedContentDialogViewModel).
					UpdateView(report.ReportItem, new NameParam(report.ServerName, report.MachineName),
						BlockedContentDialogViewModel.WebContentAction.UnblockByWhitelist)
			});
			// The action is recorded with the single report's id as soon as ShowDialogModel
			// returns.
			WriteActionToComments(ReportAction.MoveUrlToWhitelist, report.ReportItem.IDParam);
		}

		private void OnMoveUrlToBlacklist(object obj)
		{
			var report = _selectedItems.SingleOrDefault();
			if (report == null)
				return;
			_uiVisualizer.ShowDialogModel<IBlockedContentDialogViewModel>(this, new UIVisualizerService.DialogOptions
			{
				AllowResize = true,
				Buttons = null,
				Title = Controls.Helpers.ResHelper<Res>.Get("BlockedContentDialog.lblTitle"),
				Init = (o) =>
					(o as BlockedContentDialogViewModel).
					UpdateView(report.ReportItem, new NameParam(report.ServerName, report.MachineName),
						BlockedContentDialogViewModel.WebContentAction.BlockByBlacklist)
			});
			// Same flow as the whitelist variant; only the action passed to UpdateView and the
			// recorded ReportAction differ.
			WriteActionToComments(ReportAction.MoveUrlToBlacklist, report.ReportItem.IDParam);
		}

		private void OnCancel(object o)
		{
			// The busy flag is cleared straight after the cancel request, without waiting for the
			// task to acknowledge it.
			_adminService.Cancel(_taskId);
			IsBusy = false;
		}
		#endregion
	}
}
