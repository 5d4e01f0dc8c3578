/*
 * Builds the job view's commands and recomputes when each may run as the client tree selection
 * changes. InitCommands pairs each handler with a predicate over CurrentTreeItem,
 * SelectedJobItems, _allJobs and the Enable flags, and those predicates are only re-read when
 * RaiseCanExecuteChanged is called. OnClientTreeSelected stores the new selection, recomputes
 * IsAddJobAllowed and CurrentCapabilities, notifies dependent properties, re-raises the command
 * states and reloads the job list. InitCommands must run first, since OnClientTreeSelected
 * dereferences the command properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels
{
	public partial class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable, IDisposable
	{
		private void InitCommands()
		{
			// Scan jobs need a tree item with server names, write mode on all of those servers, a
			// node that is not the infected group, and a node on the Windows/Linux/Mac path; the
			// null-conditional only guards CurrentTreeItem, so Current is dereferenced once
			// ServerNames is non-null.
			NewScanJobCommand = new DelegateCommand(OnNewScanJob, (object _) => CurrentTreeItem?.ServerNames != null && EnableScanJobs && CurrentTreeItem.ServerNames.All(IsWriteMode) && CurrentTreeItem.Current.Type != TabNetgroup.NetgroupType.NETGROUP_TYPE_INFECTED && CurrentTreeItem.Current.Type.IsOnWindowsLinuxMacPath());
			NewPeriodicScanJobCommand = new DelegateCommand(OnNewPeriodicScanJob, (object _) => CurrentTreeItem?.ServerNames != null && EnableScanJobs && CurrentTreeItem.ServerNames.All(IsWriteMode) && CurrentTreeItem.Current.Type != TabNetgroup.NetgroupType.NETGROUP_TYPE_INFECTED && CurrentTreeItem.Current.Type.IsOnWindowsLinuxMacPath());
			// Exchange scans also depend on IsAddJobAllowed, which for Exchange nodes arrives
			// asynchronously from the server in OnClientTreeSelected.
			NewExchangeScanJobCommand = new DelegateCommand(OnNewExchangeScanJob, (object _) => CurrentTreeItem?.ServerNames != null && IsAddJobAllowed && EnableExchangeScanJobs && CurrentTreeItem.ServerNames.All(IsWriteMode) && CurrentTreeItem.Current.Type.IsOnExchangePath());
			NewPeriodicExchangeScanJobCommand = new DelegateCommand(OnNewPeriodicExchangeScanJob, (object _) => CurrentTreeItem?.ServerNames != null && IsAddJobAllowed && EnableExchangeScanJobs && CurrentTreeItem.ServerNames.All(IsWriteMode) && CurrentTreeItem.Current.Type.IsOnExchangePath());
			// Backups are offered only on the Windows path and only when no selected client tree
			// item carries a tenant id.
			NewBackupJobCommand = new DelegateCommand(OnNewBackupJob, (object _) => CurrentTreeItem?.ServerNames != null && CurrentTreeItem.Current.Type.IsOnWindowsPath() && EnableBackup && CurrentTreeItem.ServerNames.All(IsWriteMode) && IsOnlyDefaultTenantSelected());
			// Restore requires at least one backup job already in _allJobs, so with an empty job
			// list the command stays disabled.
			NewRestoreJobCommand = new DelegateCommand(OnNewRestoreJob, (object _) => CurrentTreeItem?.ServerNames != null && CurrentTreeItem.Current.Type.IsOnWindowsPath() && EnableBackup && CurrentTreeItem.ServerNames.All(IsWriteMode) && _allJobs.Any((IJobItemViewModel job) => job.JobItemType == JobItemType.Backup));
			OpenProtocolCommand = new DelegateCommand(OnOpenProtocol);
			// For backup jobs, a null or zero GroupJobID counts as ungrouped; otherwise the group
			// id must equal the job's own id. For example GroupJobID 7 on job 7 passes, but
			// GroupJobID 7 on job 9 disables deleting the whole selection.
			DeleteJobCommand = new DelegateCommand(OnDeleteJob, (object _) => SelectedJobItems.Select((IJobItemViewModel s) => s.ServerName).Distinct().All(IsWriteMode) && SelectedJobItems.Count > 0 && SelectedJobItems.OfType<BackupJobDefinitionViewModel>().All((BackupJobDefinitionViewModel job) => job.GroupJobID.GetValueOrDefault() == 0 || job.GroupJobID == job.IDParam.ID));
			AbortJobCommand = new DelegateCommand(OnAbortJob, delegate
			{
				// All over an empty selection is true, so the Count check is what rejects an empty
				// selection here.
				if (!SelectedJobItems.Select((IJobItemViewModel s) => s.ServerName).Distinct().All(IsWriteMode) || SelectedJobItems.Count == 0)
				{
					return false;
				}
				// Every selected item must be abortable; break only leaves the switch and moves to
				// the next item, while any blocking case returns false at once.
				foreach (IJobItemViewModel selectedJobItem in (Collection<IJobItemViewModel>)SelectedJobItems)
				{
					switch (selectedJobItem.JobItemType)
					{
					case JobItemType.Restore:
					{
						RestoreJobViewModel restoreJobViewModel = selectedJobItem as RestoreJobViewModel;
						// A restore is blocked once an abort was requested or its result is
						// already ABORTED or ABORTING.
						if (!restoreJobViewModel.Param.HasFlag(TabRestorejob.Param.ABORT_CALLED))
						{
							if (restoreJobViewModel.Result != TabRestorejob.Result.ABORTED)
							{
								if (restoreJobViewModel.Result != TabRestorejob.Result.ABORTING)
								{
									break;
								}
							}
						}
						return false;
					}
					case JobItemType.Backup:
					{
						BackupJobDefinitionViewModel backupJobDefinitionViewModel = selectedJobItem as BackupJobDefinitionViewModel;
						// A backup is blocked once an abort was requested or its result is
						// CRASHED, SUSPENDED or COMPLETED.
						if (!EnumExtensions.HasFlag(backupJobDefinitionViewModel.Param, TabBackupjob.Param.ABORT_CALLED) && backupJobDefinitionViewModel.Result != TabBackupjob.Result.CRASHED && backupJobDefinitionViewModel.Result != TabBackupjob.Result.SUSPENDED && backupJobDefinitionViewModel.Result != TabBackupjob.Result.COMPLETED)
						{
							break;
						}
						return false;
					}
					// A scan is excluded once its state is CRASHED, COMPLETED or ABORTED.
					case JobItemType.Scan:
					{
						ScanJobViewModel scanJobViewModel = selectedJobItem as ScanJobViewModel;
						TabJob.State? state = scanJobViewModel.JobItem.State;
						// State is nullable; a null state passes both comparisons and so counts as
						// abortable.
						if (state != TabJob.State.CRASHED)
						{
							state = scanJobViewModel.JobItem.State;
							if (!(state == TabJob.State.COMPLETED) && state != TabJob.State.ABORTED)
							{
								break;
							}
						}
						return false;
					}
					// Any other job type makes the whole selection non-abortable.
					default:
						return false;
					}
				}
				return true;
			});
			// Unlike abort, restart is enabled when at least one selected item can be restarted,
			// not all of them.
			ReStartJobCommand = new DelegateCommand(OnReStartJob, (object o) => SelectedJobItems.Select((IJobItemViewModel s) => s.ServerName).Distinct().All((string s) => IsWriteMode(s)) && SelectedJobItems.Count != 0 && SelectedJobItems.Any(CanRestartJob));
			CancelCommand = new DelegateCommand(OnCancel);
			RefreshCommand = new DelegateCommand(OnRefresh);
			ShowDetailsCommand = new DelegateCommand(OnShowDetails, CanExecuteForSingleJob);
			ProtocolsCommand = new DelegateCommand(OnProtocols, delegate(object o)
			{
				if (SelectedJobItems.Count != 1)
				{
					return false;
				}
				IJobItemViewModel jobItemViewModel = SelectedJobItems.First();
				// HasDetails is nullable and only an explicit true counts; restore jobs qualify
				// without details, and patch-management backups never do.
				return (jobItemViewModel.HasDetails == true || jobItemViewModel.JobItemType == JobItemType.Restore) && !(jobItemViewModel is BackupJobDefinitionViewModel backupJobDefinitionViewModel && backupJobDefinitionViewModel.BackupType == TabBackupjob.Type.PATCHMGMT);
			});
			SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
			// With an empty selection All returns true, so this command stays enabled when nothing
			// is selected.
			EnableJobCommand = new DelegateCommand(OnEnableJob, (object o) => SelectedJobItems.Select((IJobItemViewModel s) => s.ServerName).Distinct().All(IsWriteMode));
			ShowProtocolsCommand = new DelegateCommand(OnShowProtocols);
			// Exactly one selected item, and it must be a backup job.
			RestoreBackupCommand = new DelegateCommand(OnRestoreBackup, (object _) => SelectedJobItems.Select((IJobItemViewModel s) => s.ServerName).Distinct().All(IsWriteMode) && SelectedJobItems.Count == 1 && SelectedJobItems.All((IJobItemViewModel j) => j.JobItemType == JobItemType.Backup));
		}

		private bool IsOnlyDefaultTenantSelected()
		{
			// An empty SelectedClientTreeItems makes All return true, so no selection counts as
			// default-tenant only.
			return CurrentTreeItem.SelectedClientTreeItems.All((ClientTreeItem item) => !item.TenantId.HasValue);
		}

		/// <summary>
		/// A job can be started again once it no longer runs.
		/// </summary>
		private bool CanRestartJob(IJobItemViewModel job)
		{
			// The as casts yield null for a mismatched object, and a null State or Result compares
			// unequal to Running, so such an item counts as restartable.
			switch (job.JobItemType)
			{
			case JobItemType.Scan:
				return (job as ScanJobViewModel)?.State != TabJob.State.Working;
			case JobItemType.Backup:
				return (job as BackupJobDefinitionViewModel)?.Result != TabBackupjob.Result.Running;
			case JobItemType.Restore:
				return (job as RestoreJobViewModel)?.Result != TabRestorejob.Result.Running;
			default:
				return false;
			}
		}

		public void OnClientTreeSelected(ClientTreeSelectedEvent e)
		{
			CurrentTreeItem = e.Param.DeepClone();
			CreateDefaultMenu();
			if (e.Param.Current.Type.IsExchangeNode())
			{
				// Only the Exchange root items of the selection are sent to the server.
				IDsParam param = ClientTreeItemExtensions.ToIDsParam(from item in e.Param.SelectedClientTreeItems
					where item.Type == TabNetgroup.NetgroupType.NETGROUP_TYPE_EXCHANGE_ROOT
					select item);
				// Until the callback runs, IsAddJobAllowed keeps its previous value; the callback
				// re-raises the scan commands so they pick up the server's answer.
				_adminService.InvokeAsync<IDsParam, bool>((IAdminServiceAsync s) => s.BeginIsExchangeScanJobEnabled, (IAdminServiceAsync s) => s.EndIsExchangeScanJobEnabled, param, delegate(bool b)
				{
					IsAddJobAllowed = b;
					NewScanJobCommand.RaiseCanExecuteChanged();
					NewPeriodicScanJobCommand.RaiseCanExecuteChanged();
					NewExchangeScanJobCommand.RaiseCanExecuteChanged();
					NewPeriodicExchangeScanJobCommand.RaiseCanExecuteChanged();
				});
			}
			else
			{
				// Non-Exchange nodes never restrict adding jobs.
				IsAddJobAllowed = true;
			}
			// Without a server name on the current node, capabilities are ORed across all
			// configured servers, so if one server has backup and another Exchange, both are
			// enabled; Aggregate throws if the server map is empty.
			CurrentCapabilities = (string.IsNullOrEmpty(CurrentTreeItem.Current.ServerName) ? _serviceSettings.Server.Select((KeyValuePair<string, CommonServerSettings> s) => s.Value.Capabilities).Aggregate((Capabilities a, Capabilities b) => a | b) : _serviceSettings.Server[CurrentTreeItem.Current.ServerName].Capabilities);
			// Raised after CurrentCapabilities is set so bindings re-read these properties against
			// the new capabilities.
			NotifyPropertyChanged("EnableBackup", "EnableScanJobs", "EnableExchangeScanJobs", "EnablePatchManagement", "IsExchangeMode", "GridSettingsName");
			CreateDefaultMenu();
			// Re-evaluates the command states for the new tree item; the Exchange scan commands
			// are raised only in the asynchronous callback above.
			NewRestoreJobCommand.RaiseCanExecuteChanged();
			NewBackupJobCommand.RaiseCanExecuteChanged();
			NewScanJobCommand.RaiseCanExecuteChanged();
			NewPeriodicScanJobCommand.RaiseCanExecuteChanged();
			DeleteJobCommand.RaiseCanExecuteChanged();
			AbortJobCommand.RaiseCanExecuteChanged();
			ReStartJobCommand.RaiseCanExecuteChanged();
			CancelCommand.RaiseCanExecuteChanged();
			EnableJobCommand.RaiseCanExecuteChanged();
			RestoreBackupCommand.RaiseCanExecuteChanged();
			// Reloads the job list for the new selection.
			OnRefresh(null);
			// Group jobs are shown verbosely only when the current node is an agent.
			ShowGroupJobsVerbose = CurrentTreeItem.Current.Type.IsAgent();
		}
	}
}
