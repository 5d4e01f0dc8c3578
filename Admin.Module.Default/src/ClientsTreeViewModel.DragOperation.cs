/*
 * Handles dropping one client tree node onto another as a step-by-step iterator. Each yielded Task
 * is a server call or a dialog, and code after a yield reads locals that the task's callback set,
 * so the caller must let each task finish before it resumes the enumeration. Moves into a tenant
 * are first checked on the server and against name clashes. Moving a tenant-less node into a
 * tenant offers to delete its backup and restore jobs. Agents then go to MoveClient with
 * preserve-jobs and preserve-exclusions flags, taken from _settings or asked through dialogs,
 * while other nodes go to MoveGroup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        /// <summary>
        /// Returns a lazy sequence, so nothing runs until it is enumerated; an early yield break
        /// leaves in place anything already done, such as deleted jobs or stored settings.
        /// </summary>
        public IEnumerable<Task> CompleteDragOperationTask(ClientTreeItemViewModel modelSource, ClientTreeItemViewModel modelTarget)
        {
            // A drop with a missing source or target yields one already completed task and stops,
            // so the caller still receives a non-empty sequence.
            if ((modelSource == null) || (modelTarget == null))
            {
                yield return Task.CompletedTask;
                yield break;
            }

            if (modelTarget.Item.TenantId != null)
            {
                // check during move of netgroups/agents to another tenant
                var canBeMovedToOtherTenant = false;
                // The callback stores the server's answer in canBeMovedToOtherTenant; if the
                // callback never runs, the flag stays false and the move is refused.
                yield return _adminService.InvokeAsync<IDsParam, bool>(
                    s => s.BeginCanBeMovedToOtherTenant,
                    s => s.EndCanBeMovedToOtherTenant,
                    new IDsParam(modelSource.IDParam),
                    _ => canBeMovedToOtherTenant = _);
                if (!canBeMovedToOtherTenant)
                {
                    // The error dialog is yielded so it is shown before the sequence ends.
                    yield return _uiVisualizer.ShowError(ResHelper<Res>.Get("ClientsTree.ErrorSourceLegacyClient"));
                    yield break;
                }
            }

            // Plain inequality catches tenant to tenant, tenant to none and none to tenant; nodes
            // in the same tenant, including both null, skip the name check.
            if (modelSource.Item.TenantId != modelTarget.Item.TenantId)
            {
                // don't move netgroup to tenant, if group with same name already exist in target tenant
                if (IsNodeWithSameNameExistInTargetTenant(modelSource.Item, modelTarget.Item))
                {
                    yield return _uiVisualizer.ShowError(ResHelper<Res>.Get("ClientsTree.ErrorSourceNameExistInTarget"));
                    yield break;
                }
            }

            // Only a move from no tenant into a tenant triggers the job cleanup; for example, null
            // to a set tenant enters here, while one set tenant to another does not.
            if ((modelSource.Item.TenantId == null) && (modelTarget.Item.TenantId != null))
            {
                // Gathers the IDParam of every node Descendants returns for the source's children,
                // then adds the source itself, so the job lookup covers the dragged root as well.
                var jobIDs = modelSource.Children.Descendants(i => i.Children).Cast<ClientTreeItemViewModel>().Select(item => item.IDParam).ToList();
                jobIDs.Add(modelSource.IDParam);
                var netgroupIDs = new IDsParam(jobIDs);

                LoadJobsResult jobsResult = new LoadJobsResult();
                // The same ID set feeds NetgroupIDs and NetgroupIdsForBackupJobs, so backup jobs
                // are looked up over exactly the nodes gathered above.
                yield return _adminService.InvokeAsync<LoadJobsParam, LoadJobsResult>(
                    s => s.BeginLoadJobs,
                    s => s.EndLoadJobs,
                    new LoadJobsParam
                    {
                        NetgroupIDs = netgroupIDs,
                        NetgroupIdsForBackupJobs = netgroupIDs,
                        VerboseView = false
                    },
                    result => jobsResult = result);

                // Example: two backup jobs and no restore jobs gives 2 > 0, so the warning is
                // shown; with both counts at zero the move goes on with no prompt and no deletion.
                if ((jobsResult.BackupJobs.Count > 0) || (jobsResult.RestoreJobs.Count > 0))
                {
                    var continueExecution = true;
                    yield return _uiVisualizer.ShowYesNo(
                        ResHelper<Res>.Get("ClientsTree.WarningMoveWithUnsupportedJobs"),
                        UIVisualizerService.CustomDialogIcons.Warning,
                        (result) => continueExecution = result == UIVisualizerService.CustomDialogResults.Yes,
                        ResHelper<Res>.Get("ClientsTree.WarningMoveWithUnsupportedJobsTitle"));
                    // Any answer other than Yes ends the move here, before any job is deleted.
                    if (!continueExecution)
                    {
                        yield break;
                    }

                    // Scan jobs get an empty ID list, so only the backup and restore jobs found
                    // above are deleted.
                    var idParams = new JobIDsParam
                    {
                        BackupJobIDs = new IDsParam(jobsResult.BackupJobs.Select(b => b.IDParam)),
                        RestoreJobIDs = new IDsParam(jobsResult.RestoreJobs.Select(b => b.IDParam)),
                        ScanJobIDs = new IDsParam()
                    };

                    // Deletion is yielded and finishes before the move starts, so the node enters
                    // the tenant without those jobs.
                    yield return _adminService.InvokeAsync(
                        s => s.BeginDeleteJobs,
                        s => s.EndDeleteJobs,
                        idParams);
                }
            }

            if(modelSource.Item.Type.IsAgent())
            {
                // Both flags start false; an STG agent with an unset setting gets no dialog and
                // keeps these defaults.
                var preserveJobs = false;
                var preserveExclusions = false;

                // A stored value skips the dialog; clicking Yes/Yes-to-all or No stores one, so
                // later agent moves reuse that choice without asking.
                if (!_settings.PreserveClientJobs.HasValue)
                {
                    if (modelSource.Item.Type != TabNetgroup.NetgroupType.STG)
                    {
                        yield return _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this,
                            new UIVisualizerService.DialogOptions()
                            {
                                Title = ResHelper<ControlsRes>.Get("YesNoSaveDialog.TitleMoveClient"),
                                Buttons = new[]{ UIVisualizerService.DialogButton.YesYesToAll, UIVisualizerService.DialogButton.No },
                                IsModal = true,
                                Init = (o) =>
                                {
                                    var vm = o as IYesNoSaveDialogViewModel;
                                    vm?.Init(ResHelper<ControlsRes>.Get("YesNoSaveDialog.QuestionSaveJobs"), "", "", "");
                                },
                                Click = (o, b) =>
                                {
                                    if (b == UIVisualizerService.DialogButton.YesYesToAll)
                                    {
                                        // The button only decides the remembered setting; this
                                        // move's preserveJobs comes from the dialog model's Save
                                        // value below.
                                        _settings.PreserveClientJobs = true;
                                    }
                                    else if (b == UIVisualizerService.DialogButton.No)
                                    {
                                        _settings.PreserveClientJobs = false;
                                    }

                                    var vm = o as IYesNoSaveDialogViewModel;
                                    // Falls back to false when the dialog object is not an
                                    // IYesNoSaveDialogViewModel.
                                    preserveJobs = vm?.Save ?? false;
                                    return true;
                                }
                            });
                    }
                }
                else
                {
                    preserveJobs = _settings.PreserveClientJobs.Value;
                }

                // Same pattern as the jobs question, kept in a separate setting so jobs and
                // exclusions are remembered independently.
                if (!_settings.PreserveClientExclusions.HasValue)
                {
                    if (modelSource.Item.Type != TabNetgroup.NetgroupType.STG)
                    {
                        yield return _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this,
                            new UIVisualizerService.DialogOptions()
                            {
                                Title = ResHelper<ControlsRes>.Get("YesNoSaveDialog.TitleMoveClient"),
                                Buttons = new[]{ UIVisualizerService.DialogButton.YesYesToAll, UIVisualizerService.DialogButton.No },
                                IsModal = true,
                                Init = (o) =>
                                {
                                    var vm = o as IYesNoSaveDialogViewModel;
                                    vm?.Init(ResHelper<ControlsRes>.Get("YesNoSaveDialog.QuestionSaveExclusions"), "", "", "");
                                },
                                Click = (o, b) =>
                                {
                                    if (b == UIVisualizerService.DialogButton.YesYesToAll)
                                    {
                                        _settings.PreserveClientExclusions = true;
                                    }
                                    else if (b == UIVisualizerService.DialogButton.No)
                                    {
                                        _settings.PreserveClientExclusions = false;
                                    }

                                    var vm = o as IYesNoSaveDialogViewModel;
                                    // As with jobs, the flag follows the dialog model's Save
                                    // value, not the clicked button.
                                    preserveExclusions = vm?.Save ?? false;
                                    return true;
                                }
                            });
                    }
                }
                else
                {
                    preserveExclusions = _settings.PreserveClientExclusions.Value;
                }
                // Both preserve flags are decided by this point, so the dialog answers reach
                // MoveClient.
                _uiSync.Execute(() =>
                {
                    // MoveClient is handed to _uiSync instead of being yielded as a task.
                    MoveClient(modelSource, modelTarget, preserveJobs, preserveExclusions);
                });
            } 
            else
            {
                // With the setting unset, this branch shows the confirmation dialog and leaves the
                // MoveGroup call below to the other branch.
                if (!_settings.MoveGroupWithoutConfirmation.HasValue)
                {
                    yield return _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this,
                        new UIVisualizerService.DialogOptions()
                        {
                            Title = ResHelper<ControlsRes>.Get("YesNoSaveDialog.TitleMoveGroup"),
                            Buttons = new[] { UIVisualizerService.DialogButton.YesYesToAll, UIVisualizerService.DialogButton.No },
                            IsModal = true,
                            Init = (o) =>
                            {
                                var vm = o as IYesNoSaveDialogViewModel;
                                vm?.Init(ResHelper<ControlsRes>.Get("YesNoSaveDialog.QuestionMoveGroup"), "", "", "");
                            },
                            Click = (o, b) =>
                            {
                                // Only Yes/Yes-to-all stores the setting; No leaves it unset, so
                                // the next group drop asks again.
                                if (b == UIVisualizerService.DialogButton.YesYesToAll)
                                {
                                    _settings.MoveGroupWithoutConfirmation = true;
                                }

                                return true;
                            }
                        });
                } else
                {
                    // Reached whenever MoveGroupWithoutConfirmation holds any value, true or
                    // false, since only HasValue is tested.
                    _uiSync.Execute(() =>
                    {
                        MoveGroup(modelSource, modelTarget);
                    });
                }
            }
        }
    }
}
