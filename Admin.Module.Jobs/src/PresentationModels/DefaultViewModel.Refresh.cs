/*
 * Loads the job list for the selected tree node and opens edit dialogs for the selected job.
 * RefreshTask is an iterator of tasks that OnRefresh passes to the admin service, which drives it
 * under a task id it stores in _taskId. The iterator clears the shared _allJobs collection,
 * requests jobs for the selected netgroups, and then adds scan, backup and restore jobs, each
 * change made through the UI sync service. OnShowDetails picks a dialog by the type of the first
 * selected job, and on commit writes the edited values back into the list or replaces the listed
 * item.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Text;
	using System.Threading.Tasks;

	using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
	using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
	using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
	using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
	using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
	using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
	using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
	using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
	using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
	using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
	using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Misc;
	using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
	using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
	using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

	using Telerik.Windows.Controls;

    using Extensions = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;

	public partial class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable, IDisposable
	{
		#region Methods

		private IEnumerable<Task> RefreshTask()
		{
			// The list is cleared before any check, so an empty list is left behind even when the
			// iterator stops early below.
			yield return _uiSync.Execute(() => _allJobs.Clear());

			// With no server names there is nothing to query; yield break ends the sequence after
			// the clear.
			if (!CurrentTreeItem.ServerNames.Any())
			{
				yield break;
			}

			// Union removes duplicates, so a node that is both selected and a parent is sent only
			// once.
			var netgroupIDs = Enumerable.Union(CurrentTreeItem.SelectedWindowsLinuxMacNodes, CurrentTreeItem.SelectedExchangeNodes)
				.Union(CurrentTreeItem.Parents).ToIDsParam();

			IDsParam netgroupIDsForBackupJob = null;
			// For an Exchange node the backup request gets an empty IDsParam rather than the
			// selected IDs.
			if (CurrentTreeItem.Current.Type.IsExchangeNode())
			{
				netgroupIDsForBackupJob = new IDsParam();
			}
			else
			{
				netgroupIDsForBackupJob = netgroupIDs;
			}


			LoadJobsResult result = null;
			// The callback stores the response in the captured result variable, which the later
			// steps read.
			yield return _adminService.InvokeAsync<LoadJobsParam, LoadJobsResult>(s => s.BeginLoadJobs, s => s.EndLoadJobs,
				new LoadJobsParam { NetgroupIDs = netgroupIDs, NetgroupIdsForBackupJobs = netgroupIDsForBackupJob, VerboseView = ShowGroupJobsVerbose }, r =>
				{
					result = r;

					// On a Windows node, jobs of type Near or ExchangePeriodic are removed from
					// the scan jobs before they reach the list.
					if (CurrentTreeItem.Current.Type.IsWindowsNode())
					{
						result.ScanJobs.RemoveAll(n => n.JobType == TabJob.Type.Near || n.JobType == TabJob.Type.ExchangePeriodic);
					}

				});

			yield return _uiSync.Execute(() =>
			{
				// ReplaceRange runs only when scan jobs came back; otherwise the list stays as
				// cleared at the start.
				if (result != null && result.ScanJobs.Count > 0)
				{
					_allJobs.ReplaceRange(result.ScanJobs.Select(j => (IJobItemViewModel)new ScanJobViewModel(_settings, j)));
				}
			});

			// Only backup jobs whose server reports the UsesXmlConfig capability are kept, and
			// their view models are built here before being added in one UI call.
			var backupJobs = result.BackupJobs.Where(
				j => _serviceSettings.HasCapabilities(j.ServerName, Capabilities.UsesXmlConfig))
				.ToList();

			var backupJobModels = backupJobs.Select(b => new BackupJobDefinitionViewModel(_settings, b)).Cast<IJobItemViewModel>()
				.ToList();

			yield return _uiSync.Execute(() => _allJobs.AddRange(backupJobModels));

			// Where is deferred, so this capability filter runs when the UI callback below
			// enumerates it, not on this line.
			var restoreJobItems = result.RestoreJobs.Where(j =>
				_serviceSettings.HasCapabilities(j.ServerName, Capabilities.UsesXmlConfig));

			yield return _uiSync.Execute(() =>
			{
				foreach (var restoreJobItem in restoreJobItems)
				{
					var restoreJobViewModel = new RestoreJobViewModel(_settings, restoreJobItem);

					// Add results protocol for finished restore jobs
					if (restoreJobItem.Result == TabRestorejob.Result.Finished)
					{
						// The summary is decoded from Base64 and read as UTF-16
						// (Encoding.Unicode); for example the Base64 text "QQA=" gives the bytes
						// 0x41 0x00, which read as "A".
						var buffer = Convert.FromBase64String(restoreJobViewModel.Summary);
						var restoreJobDetailItem = new RestoreJobDetailItem { Content = Encoding.Unicode.GetString(buffer, 0, buffer.Length) };

						restoreJobViewModel.Protocols.Add(restoreJobDetailItem);
					}

					// Add restore jobs to the job list
					_allJobs.Add(restoreJobViewModel);
				}
			});

			// Publish new SelectedJobItemsCount and TotalCount to update the jobsview counters
			yield return _uiSync.Execute(() => _messenger.Publish(new ItemsEvent(SelectedJobItems.Count, result.TotalCount), false));
		}

		/// <summary>
		/// A refresh that is still running is cancelled and its id cleared before a new one starts,
		/// so only one RefreshTask runs for this view model.
		/// </summary>
		private void OnRefresh(object o)
		{
			if (_taskId != Guid.Empty)
			{
				_adminService.Cancel(_taskId);
				_taskId = Guid.Empty;
			}

			IsBusy = true;

			// The completion callback clears IsBusy and the stored id; _taskId is passed by ref so
			// the service can set it for this run.
			_adminService.InvokeAsync(RefreshTask(), ref _taskId, () =>
			{
				IsBusy = false;
				_taskId = Guid.Empty;
			});
		}

		private void OnShowDetails(object obj)
		{
			// First() throws when nothing is selected, so the command depends on a selection
			// existing.
			var selectedJobViewModel = SelectedJobItems.First();
			switch (selectedJobViewModel.JobItemType)
			{
				case JobItemType.ScanJob:
					// The as-cast yields null when the item is not a ScanJobViewModel.
					var scanJob = (selectedJobViewModel as ScanJobViewModel)?.JobItem;
					if (SelectedJobItems != null && SelectedJobItems.Count > 0)
					{
						// OnDemand and OnDemandExchange jobs use the scan job dialog; every other
						// scan job type goes to the Exchange job dialog.
						if (scanJob.JobType == TabJob.Type.OnDemand ||
							scanJob.JobType == TabJob.Type.OnDemandExchange)
						{
							// The dialog is given a new ScanJobViewModel over a new JobItem built
							// from scanJob, and the listed item is changed only on commit.
							_uiVisualizer.ShowDialogModel<IScanJobDialogViewModel>(this,
								new DialogOptions
								{
									Title =
									scanJob.JobType == TabJob.Type.OnDemand
									? ResHelper<Res>.Get("ScanJobDialog.ChangeScanJobOnce")
									: ResHelper<Res>.Get("ScanJobDialog.ChangeScanJobPeriodic"),
									Init = o => (o as IScanJobDialogViewModel)?.Init(new ScanJobViewModel(_settings,
										new JobItem(scanJob)),
										_serviceSettings.Server[scanJob.ServerName].IsWriteMode,
										selectedJobViewModel.IsGroupJob ? selectedJobViewModel.GroupName : selectedJobViewModel.MachineName, selectedJobViewModel.IsGroupJob, CurrentTreeItem),

									// ReSharper disable once AssignNullToNotNullAttribute
									Click = (o, b) =>
									{
										// A click that is not a commit returns true and changes
										// nothing; a commit with invalid input returns false.
										if (b.IsCommit())
										{
											if (!((ScanJobDialogViewModel)o).IsValid())
											{
												return false;
											}

											var newJob = ((ScanJobDialogViewModel)o).NewJob;
											var jobItem = (ScanJobViewModel)selectedJobViewModel;
											jobItem.Name = newJob.Name;
											jobItem.Date = newJob.Date;
											jobItem.FilesToScan = newJob.FilesToScan;
											jobItem.Interval = newJob.Interval;
											// The folder list is replaced in place rather than
											// reassigned.
											jobItem.JobFolders.ReplaceRange(newJob.JobFolders);
											jobItem.JobParam = newJob.JobParam;
											jobItem.JobType = newJob.JobType;
											jobItem.StartDate = newJob.StartDate;
											jobItem.Periodic = newJob.Periodic;
											jobItem.PriorityParam = newJob.PriorityParam;
											jobItem.ScanParam = newJob.ScanParam;
											jobItem.Target = newJob.Target;

											switch (jobItem.Target)
											{
												// A MemAndStartup target keeps no folders, so any
												// folders copied from the new job are cleared.
												case TabJob.Target.MemAndStartup:
													jobItem.JobFolders?.Clear();
													break;
											}

											// The other method applies the remaining content of
											// the new job to the listed item.
											ChangeScanJobContent(newJob, jobItem);
										}
										return true;
									}
								});
						}
						else
						{
							var jobModel = new ScanJobViewModel(_settings, new JobItem(scanJob));
							_uiVisualizer.ShowDialogModel<IExchangeJobDialogViewModel>(this,
								new DialogOptions
								{
									AllowResize = false,
									Title =
									scanJob.JobType == TabJob.Type.Near
									? ResHelper<Res>.Get("ScanJobDialog.ChangeScanJobOnce")
									: ResHelper<Res>.Get("ScanJobDialog.ChangeScanJobPeriodic"),
									Init = o =>
									{
										var dm = o as ExchangeJobDialogViewModel;
										// Only selected client tree items of type ClientExchange
										// are passed to the dialog as netgroups.
										var netGroups = CurrentTreeItem.SelectedClientTreeItems.Where(c => c.Type == TabNetgroup.NetgroupType.ClientExchange).ToIDsParam();
										dm.Init(netGroups, jobModel, jobModel.GroupName, jobModel.IsGroupJob);
									},

									// ReSharper disable once AssignNullToNotNullAttribute
									Click = (o, b) =>
									{
										if (!b.IsCommit())
										{
											return true;
										}

										var dm = o as ExchangeJobDialogViewModel;
										if (!dm.IsValid())
										{
											return false;
										}

                                        var jobItem = selectedJobViewModel as ScanJobViewModel;
                                        var newJob = dm.NewJob;
                                        jobItem.Name = newJob.Name;
                                        jobItem.Date = newJob.Date;
                                        jobItem.FilesToScan = newJob.FilesToScan;
                                        jobItem.Interval = newJob.Interval;
                                        jobItem.JobParam = newJob.JobParam;
                                        jobItem.JobType = newJob.JobType;
                                        jobItem.Periodic = newJob.Periodic;
                                        jobItem.PriorityParam = newJob.PriorityParam;
                                        jobItem.ScanParam = newJob.ScanParam;
                                        jobItem.Target = newJob.Target;
                                        jobItem.StartDate = newJob.StartDate;

                                        // The folders arrive as one string joined by "||"; for
                                        // example "C:\a||D:\b" becomes two entries, and
                                        // StringSplitOptions.None keeps empty entries.
                                        jobItem.JobFolders.ReplaceRange(newJob.JobItem.JobFolders.Split(new [] { "||" }, StringSplitOptions.None));
                                        // Extend gets an explicit change notification after the
                                        // folders are replaced.
                                        jobItem.NotifyPropertyChanged(nameof(jobItem.Extend));

                                        ChangeScanJobContent(newJob, jobItem);
                                        return true;
                                    }
								});
						}
					}
					break;
				// Edit JobDefinition View (simple form)
				case JobItemType.BackupJob:

						_uiVisualizer.ShowDialogModel<IBackupJobDialogViewModel>(this,
								new DialogOptions
								{
									Title = ResHelper<Res>.Get("BackupJobDialog.Title"),
									Init = o => (o as BackupJobDialogViewModel).Init(CurrentTreeItem, new BackupJobDefinitionViewModel(_settings,
										new BackupJobDefinitionItem((selectedJobViewModel as BackupJobDefinitionViewModel).BackupJobDefinitionItem))),
									Click = (o, b) =>
									{
										var dm = o as BackupJobDialogViewModel;
										// Edits to a job that belongs to a group job are not
										// applied, even on commit.
										if (!b.IsCommit() || dm.IsPartOfGroupJob)
										{
											return true;
										}

										if (!dm.IsValid())
										{
											return false;
										}

										// The index is taken before removal so the edited job goes
										// back into the same position.
										var selectedJobIndex = _allJobs.IndexOf(selectedJobViewModel as BackupJobDefinitionViewModel);

										_allJobs.Remove(selectedJobViewModel as BackupJobDefinitionViewModel);

										_allJobs.Insert(selectedJobIndex, dm.Job);

										// The update goes to the server with a null callback,
										// after the list has already been changed.
										_adminService.InvokeAsync(s => s.BeginUpdateBackupJobByID, s => s.EndUpdateBackupJobByID, dm.Job.BackupJobDefinitionItem, null);

										return true;
									}
								});
					break;
				// Edit Restore job View (simple form)
				case JobItemType.RestoreJob:

					_uiVisualizer.ShowDialogModel<IRestoreJobDialogViewModel>(this,
						new DialogOptions
						{
							Title = ResHelper<Res>.Get("RestoreJobDialog.Title"),
							Init = o => (o as RestoreJobDialogViewModel)
								.Init(null,
									new RestoreJobViewModel(_settings, (selectedJobViewModel as RestoreJobViewModel)?.RestoreJobItem.Clone() ?? new RestoreJobItem()),
										CurrentTreeItem.Current),

							Click = (o, b) =>
							{
								if (!b.IsCommit())
								{
									return true;
								}

								var dm = o as RestoreJobDialogViewModel;
								if (!dm.IsValid())
								{
									return false;
								}

								// As with backup jobs, the old view model is swapped for the
								// dialog's at the same index.
								var selectedJobIndex = _allJobs.IndexOf(selectedJobViewModel as RestoreJobViewModel);

								_allJobs.Remove(selectedJobViewModel as RestoreJobViewModel);

								_allJobs.Insert(selectedJobIndex, dm.RestoreJobViewModel);

								// The server update takes a list, here with the one edited restore
								// job, and also has no callback.
								_adminService.InvokeAsync(s => s.BeginUpdateRestoreJobsById, s => s.EndUpdateRestoreJobsById,
									new List<RestoreJobItem> { dm.RestoreJobViewModel.RestoreJobItem }, null);

								return true;
							}
						});
					break;
			}
		}

		#endregion
	}
}
