/*
 * Runs the report actions a user picks in the reports grid, and loads report pages. The move,
 * delete and clean actions send the selected reports' IDs to the admin service. When the call
 * completes, each selected item (and, for Exchange senders, its first child) gets a pending state,
 * and IsBusy is cleared. The guard exclusion and page loading are written as iterators of tasks
 * that the admin service or caller steps through, so later steps read values set by earlier ones.
 * Refresh cancels any running load tracked in _taskId before it starts a new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Microsoft.Win32;
using IDParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDParam;
using State = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport.State;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels {
	public partial class ReportsViewModel : PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable {

		/// <summary>
		/// Shows one exclusion dialog per selected report, in turn. The flags are read right after
		/// the dialog task is yielded, so they depend on the caller finishing each yielded task
		/// before resuming the iterator.
		/// </summary>
		private IEnumerable<Task> AddGuardExceptionTask()
		{
			foreach (var report in _selectedItems)
			{
				var dlgret = false;
				var error = false;
				var excludeString = string.Empty;

				yield return _uiVisualizer.ShowDialogModel<IAddGuardExcludeDialogViewModel>(this, new UIVisualizerService.DialogOptions
					{
						Title = Res.Get("AddGuardExcludeDialog.Title"),
						Click = (o, b) =>
							{
								// Nothing is computed when the dialog is not committed, so both
								// flags stay false and that report is skipped.
								if (b.IsCommit())
								{
									var viewModel = o as AddGuardExcludeDialogViewModel;
									try
									{
										// A failure here sets only the error flag, so error and
										// dlgret are never both true for one report.
										excludeString = MonitorExcludeHelper.GetMonitorExclude(report.FileName, viewModel.UnblockMode);
										dlgret = true;
									}
									catch(Exception)
									{
										error = true;
									}
								}
								// Returns true for commit, cancel and error alike.
								return true;
							},
						Init = m => (m as IAddGuardExcludeDialogViewModel)?.Init(report.FileName)
					}
				);

				if(error)
				{
					yield return _uiVisualizer.ShowError(Res.Get("ReportsView.ExceptionNotCreated"));
				}
				if(dlgret)
				{
					// The exclusion is scoped to the report's own server and netgroup.
					yield return _adminService.InvokeAsync(
						s => s.BeginAddGuardExclude,
						s => s.EndAddGuardExclude,
						new AddGuardExcludeParam
						{
							NetgroupIds = new IDParam(report.ServerName, report.ReportItem.NetgroupId),
							Exclude = excludeString
						});
				}
			}

		}

		private void OnMoveFileToQuarantine(object o)
		{
			IsBusy = true;

			// Sends every selected ID with no filter, unlike the delete and move-back actions.
			_adminService.InvokeAsync(
				s => s.BeginReportActionMoveToQuarantine,
				s => s.EndReportActionMoveToQuarantine,
				new IDsParam(_selectedItems.Select(report => report.IDParam)),
				() =>
				{
					foreach (var selectedItem in _selectedItems)
					{
						selectedItem.State = State.QuarFileMoving;
						// Only the first child of an Exchange report is marked; any other children
						// keep their state.
						if (selectedItem.Sender.IsExchange() && selectedItem.Children.Any())
						{
							selectedItem.Children.First().State = State.QuarFileMoving;
						}
					}
					IsBusy = false;
				});

			// Logged right after the call is started, so it runs before the server has answered.
			WriteActionToComments(ReportAction.SelectedFileToQuarantine);
		}

		private void OnDeleteFile(object o)
		{
			IsBusy = true;

			// Only items in write mode with IsMoveToQuarantineEnabled are sent, but the callback
			// marks every selected item.
			_adminService.InvokeAsync(
				s => s.BeginReportActionDeleteFiles,
				s => s.EndReportActionDeleteFiles,
				new IDsParam(
					_selectedItems
						.Where(j => IsWriteMode(j) && j.IsMoveToQuarantineEnabled)
						.Select(report => report.IDParam)
				),
				() =>
				{
					foreach (var selectedItem in _selectedItems)
					{
						selectedItem.State = State.FileDeleting;
						if (selectedItem.Sender.IsExchange() && selectedItem.Children.Any())
						{
							selectedItem.Children.First().State = State.FileDeleting;
						}
					}
					IsBusy = false;
				});

			WriteActionToComments(ReportAction.SelectedFileDeleting);
		}

		private void OnMoveFileFromQuarantine(object o)
		{
			IsBusy = true;

			// The filter here uses IsMoveFileFromQuarantineEnabled, so only those reports are sent
			// to be restored.
			_adminService.InvokeAsync(
				s => s.BeginReportActionMoveFromQuarantine,
				s => s.EndReportActionMoveFromQuarantine,
				new IDsParam(_selectedItems
					.Where(j => IsWriteMode(j) && j.IsMoveFileFromQuarantineEnabled)
					.Select(report => report.IDParam)
				),
				() =>
				{
					foreach (var selectedItem in _selectedItems)
					{
						selectedItem.State = State.QuarFileMovingBack;
						if (selectedItem.Sender.IsExchange() && selectedItem.Children.Any())
						{
							selectedItem.Children.First().State = State.QuarFileMovingBack;
						}
					}
					IsBusy = false;
				});

			WriteActionToComments(ReportAction.SelectedFileFromQuarantine);
		}

		private void OnDownloadQuarantineFile(object obj)
		{
			// Only the first selected report is downloaded. First throws on an empty selection, so
			// the null check covers only a null first entry.
			var selectedItem = _selectedItems.First();
			if (selectedItem == null)
			{
				_uiVisualizer.ShowInformation("Invalid selected report element");
				return;
			}

			_uiVisualizer.ShowSaveFileDialog(this, new UIVisualizerService.FileDialogOptions
			{
				Title = Res.Get("ReportsView.DownloadQuarantineFile"),
				FileName = selectedItem?.QuarFile ?? "quarFile",
				Filter = "(.q)|*.q"
			}, (stream, file, error) =>
			{
				// The save dialog reports its own failure through error; no server call is made
				// then.
				if (!string.IsNullOrEmpty(error))
				{
					_uiVisualizer.ShowError(error);
				}
				else if (stream != null)
				{
					IsBusy = true;

					_adminService.InvokeAsync<IDParam, string>(
						s => s.BeginDownloadQuarantineFile, 
						s => s.EndDownloadQuarantineFile,
						selectedItem.IDParam, 
						downloadedFileName =>
						{
							IsBusy = false;
							// A null name means the server produced no file. The target stream is
							// closed and the file it created is removed so no empty file is left.
							if (downloadedFileName == null)
							{
								_uiVisualizer.ShowInformation(Res.Get("ReportsView.DownloadFileFailed"));
								stream.Close();
								if(File.Exists(file))
									File.Delete(file);
							}
							else
							{
								// The server's returned name is resolved against the local temp
								// folder. That temp copy is removed in the finally block whether
								// the copy succeeds, fails or the file is missing.
								var tempFile = Path.Combine(Path.GetTempPath(), downloadedFileName);
								try
								{
									// Disposing the save-dialog stream here closes the target file
									// once copying ends.
									using (stream)
									{
										if (File.Exists(tempFile))
										{
											using (var fileStream = File.OpenRead(tempFile))
											{
												fileStream.CopyTo(stream);
											}
										}
										else
											_uiVisualizer.ShowInformation(Res.Get("ReportsView.FileNotFound"));
									}
								}
								catch (Exception e)
								{
									error = e.Message;
								}
								finally
								{
									if (File.Exists(tempFile))
										File.Delete(tempFile);
								}
							}
						});
				}
			});
		}

		private void OnCleanAndMoveFileFromQuarantine(object o)
		{
			IsBusy = true;

			_adminService.InvokeAsync(
				s => s.BeginReportActionCureVirusMoveFromQuarantine,
				s => s.EndReportActionCureVirusMoveFromQuarantine,
				new IDsParam(_selectedItems.Select(r => r.IDParam)),
				() =>
				{
					foreach (var selectedItem in _selectedItems)
					{
						selectedItem.State = State.QuarFileCleanMovingBack;
						if (selectedItem.Sender.IsExchange() && selectedItem.Children.Any())
						{
							selectedItem.Children.First().State = State.QuarFileCleanMovingBack;
						}
					}
					IsBusy = false;
				});

			WriteActionToComments(ReportAction.CleanFileFromQuarantine);
		}

		protected override void OnRefresh(object o)
		{
			// The menu item's tag picks which filter to toggle; its checked state becomes the new
			// value before reloading.
			if (o is MenuItemModel menu)
			{
				if ("HideDependentReports".Equals(menu.Tag))
				{
					HideDependentReports = menu.IsChecked;
				}
				else if ("HideReadReports".Equals(menu.Tag))
				{
					HideReadReports = menu.IsChecked;
				}
			}

			// Cancels an unfinished load so two loads cannot fill _items at once.
			if (_taskId != Guid.Empty)
			{
				_adminService.Cancel(_taskId);
				_taskId = Guid.Empty;
			}

			// Reports load only when at least one selected tree item is an agent. Otherwise the
			// list is emptied at once.
			var anyAgentSelected = CurrentTreeItem != null
				&& CurrentTreeItem.SelectedClientTreeItems.Any(item => item.Type.IsAgent());
			if (anyAgentSelected)
			{
				IsBusy = true;

				// _taskId is passed by ref so a later refresh can cancel this load, and it is
				// reset to empty when the load completes.
				_adminService.InvokeAsync(
					LoadItemsTask(), ref _taskId,
					() =>
					{
						IsBusy = false;
						_taskId = Guid.Empty;
					}
				);
			}
			else
			{
				_items.Clear();
				IsLoading = false;
			}
		}

		#region Methods

		protected override IEnumerable<Task> LoadNewPageTask()
		{
			PagedDataResult<ReportItem> result = null;
			// With AutoLoadGrids, pages are requested one after another by pre-incrementing
			// _lastPageIndex, and no page size is sent. Otherwise the page index and size the user
			// chose are used.
			yield return _adminService.InvokeAsync<NetgroupIDSettingsContainer<GetReportItemsParam>, PagedDataResult<ReportItem>>(
				s => s.BeginGetReportItems,
				s => s.EndGetReportItems,
				new NetgroupIDSettingsContainer<GetReportItemsParam>
				{
					NetgroupIDs = CurrentTreeItem.SelectedClientTreeItems.ToIDsParam(),
					Param = new GetReportItemsParam
					{
						PageIndex = AutoLoadGrids ? ++_lastPageIndex : PageIndex,
						PageSize = AutoLoadGrids ? (int?) null : PageSize,
						HideReadReports = HideReadReports,
						HideDependentReports = HideDependentReports,
						DateTo = DateTo,
						DateFrom = DateFrom
					}
				},
				r => result = r
			);

			// The result is applied only after the request task has completed, through _uiSync.
			yield return _uiSync.Execute(()=>
			{
				if (result != null)
				{
					// The page count is set on manual paging or the first auto-loaded page. For
					// example, TotalCount 45 with PageSize 20 gives Ceiling(2.25) = 3 pages, and
					// TotalCount 0 still gives 1.
					if (!AutoLoadGrids || _lastPageIndex == 1)
						PageCount = Math.Max(1, (int)Math.Ceiling(((double)result.TotalCount / (double)PageSize)));

					// New items are appended, not replaced, so auto-loaded pages accumulate in
					// _items.
					if (result.PayLoad != null && result.PayLoad.Any()) 
						_items.AddRange(result.PayLoad.Select(item => new ReportItemViewModel(_settings, item)));
				}
			});
		}

		private void OnExportReports(object obj)
		{
			 // Runs the export without setting IsBusy.
			 _adminService.InvokeAsync(ExportReportsTask());
		}
		#endregion
	}
	}
