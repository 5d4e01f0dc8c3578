/*
 * Backs a dialog for editing which clients belong to a group. It holds two name-sorted lists, the
 * group's members and the clients available to add, and lets the user move selected entries
 * between them. On save it compares both lists with snapshots taken when the dialog was filled and
 * turns the differences into server move requests. UpdateView has to run before Save, because it
 * sets the snapshots that SaveTask compares against. Save hands the SaveTask step sequence,
 * together with the caller's callback, to the admin service's InvokeAsync.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// NonShared creation means each import of IEditGroupDialogViewModel gets its own instance,
    /// with its own lists and view.
    /// </summary>
    [Export(typeof(IEditGroupDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EditGroupDialogViewModel : ViewModel, IEditGroupDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminSettings _settings;

        /// <summary>
        /// Set only by UpdateView; when false, RemoveCommand stays disabled whatever is selected.
        /// </summary>
        private bool _removeAllowed;

        /// <summary>
        /// Group membership as it was when UpdateView ran; SaveTask subtracts it from the current
        /// GroupItems to find clients newly added to the group.
        /// </summary>
        private List<ClientTreeItem> _oldGroupItems;

        /// <summary>
        /// Available clients as they were when UpdateView ran; SaveTask subtracts it from the
        /// current AvailableItems to find clients taken out of the group.
        /// </summary>
        private List<ClientTreeItem> _oldAvailableItems;

        public Control View { get; }

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }

        public ICommand GroupSelectionChangedCommand { get; }

        public ICommand AvailableSelectionChangedCommand { get; }

        public string GroupName
        {
            get => GetValue(nameof(GroupName), string.Empty);
            private set => SetValue(nameof(GroupName), value);
        }

        public ObservableCollectionEx<ClientTreeItem> GroupItems
        {
            get => GetValue(nameof(GroupItems), new ObservableCollectionEx<ClientTreeItem>());
            private set => SetValue(nameof(GroupItems), value);
        }

        public ObservableCollectionEx<ClientTreeItem> AvailableItems
        {
            get => GetValue(nameof(AvailableItems), new ObservableCollectionEx<ClientTreeItem>());
            private set => SetValue(nameof(AvailableItems), value);
        }

        /// <summary>
        /// Current selection in the group list, replaced as a whole by OnGroupSelectionChanged and
        /// read by OnRemove and RemoveCommand's can-execute check.
        /// </summary>
        private readonly List<ClientTreeItem> _selectedGroupItems = new List<ClientTreeItem>();

        /// <summary>
        /// Current selection in the available list, replaced as a whole by
        /// OnAvailableSelectionChanged and read by OnAdd and AddCommand's can-execute check.
        /// </summary>
        private readonly List<ClientTreeItem> _selectedAvailableItems = new List<ClientTreeItem>();

        [ImportingConstructor]
        public EditGroupDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminSettings settings)
        {
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _settings = settings;
            // The can-execute checks read the selection lists, so the buttons only refresh when
            // the selection handlers raise CanExecuteChanged.
            AddCommand = new DelegateCommand(OnAdd, __ => _selectedAvailableItems.Count > 0);
            RemoveCommand = new DelegateCommand(OnRemove, __ => _selectedGroupItems.Count > 0 && _removeAllowed);
            GroupSelectionChangedCommand = new DelegateCommand(OnGroupSelectionChanged);
            AvailableSelectionChangedCommand = new DelegateCommand(OnAvailableSelectionChanged);
            // The dialog view is built here and bound to this instance, so View exists before
            // UpdateView fills any data.
            View = new EditGroupDialog{ DataContext = this };
        }

        private void OnAvailableSelectionChanged(object obj)
        {
            // Any parameter other than MapSelectorEventArgs is ignored and leaves the previous
            // selection in place.
            if (!(obj is MapSelectorEventArgs e)) return;

            _selectedAvailableItems.Clear();
            _selectedAvailableItems.AddRange(e.SelectedItems.Cast<ClientTreeItem>());

            AddCommand.RaiseCanExecuteChanged();
        }

        private void OnGroupSelectionChanged(object obj)
        {
            if (!(obj is MapSelectorEventArgs e)) return;

            _selectedGroupItems.Clear();
            _selectedGroupItems.AddRange(e.SelectedItems.Cast<ClientTreeItem>());

            RemoveCommand.RaiseCanExecuteChanged();
        }

        private void OnAdd(object obj)
        {
            // Adds to the group before removing from the available list, so the selected items are
            // never missing from both lists.
            GroupItems.AddRange(_selectedAvailableItems);
            AvailableItems.RemoveRange(_selectedAvailableItems);
        }

        private void OnRemove(object o)
        {
            // Same pattern in reverse: the items go back to the available list first, then leave
            // the group.
            AvailableItems.AddRange(_selectedGroupItems);
            GroupItems.RemoveRange(_selectedGroupItems);
        }

        public void Save(ClientTreeItemViewModel group, Action action)
        {
            // A null group makes Save do nothing, and the callback is not passed on.
            if (group == null) return;

            _adminService.InvokeAsync(SaveTask(group), action);
        }

        private IEnumerable<Task> SaveTask(ClientTreeItemViewModel group)
        {
            // Clients that are now available but were not at the start were taken out of the
            // group; they go to the group's tech root. Example: group {A,B}, available {C}; the
            // user removes B and adds C. Available {B} minus {C} gives B to the root, and group
            // {A,C} minus {A,B} gives C to the group.
            var moveToRoot = new MoveClientParam
            {
                NetgroupIDs = new IDsParamElem(group.Item.ServerName, from i in AvailableItems.Except(_oldAvailableItems) select i.ID),
                PreserveClientJobs = false,
                TargetNetgroupID = group.GetTechRoot().Item.IDParam
            };

            var moveToGroup = new MoveClientParam
            {
                NetgroupIDs = new IDsParamElem(group.Item.ServerName, from i in GroupItems.Except(_oldGroupItems) select i.ID),
                PreserveClientJobs = false,
                TargetNetgroupID = group.Item.IDParam
            };

            // Only for groups with a tenant: the backup and restore jobs of the clients being
            // moved in are checked first.
            if (group.Item.TenantId != null)
            {
                var ids = moveToGroup.NetgroupIDs;
                var jobsResult = new LoadJobsResult();

                // The statements after this yield read jobsResult, which the callback fills, so
                // they rely on the load finishing before the next step is pulled.
                yield return _adminService.InvokeAsync<LoadJobsParam, LoadJobsResult>(b => b.BeginLoadJobs, e => e.EndLoadJobs,
                    new LoadJobsParam
                    {
                        NetgroupIDs = new IDsParam(new[] { ids }),
                        NetgroupIdsForBackupJobs = new IDsParam(new[] { ids }),
                        VerboseView = false
                    }, 
                    r => jobsResult = r);

                // If any backup or restore job is found, the user is warned; answering No ends the
                // whole save before any client is moved.
                if (jobsResult.BackupJobs.Count > 0 || jobsResult.RestoreJobs.Count > 0)
                {
                    var continueExecution = true;
                    yield return _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("MoveClientDialog.WarningMoveWithUnsupportedJobs"), CustomDialogIcons.Warning,
                        r => continueExecution = r == CustomDialogResults.Yes,
                        ResHelper<Res>.Get("MoveClientDialog.WarningMoveWithUnsupportedJobsTitle"));

                    if (continueExecution)
                    {
                        // Only the backup and restore jobs that were found are deleted; the scan
                        // job list is left empty.
                        var jobParam = new JobIDsParam
                        {
                            BackupJobIDs = new IDsParam(from b in jobsResult.BackupJobs select b.IDParam),
                            RestoreJobIDs = new IDsParam(from b in jobsResult.RestoreJobs select b.IDParam),
                            ScanJobIDs = new IDsParam()
                        };

                        yield return _adminService.InvokeAsync(b => b.BeginDeleteJobs, e => e.EndDeleteJobs, jobParam);
                    }
                    else
                    {
                        yield break;
                    }
                }
            }

            // The two preserve questions are asked only when at least one client actually moves;
            // an unchanged dialog sends no requests.
            if (moveToRoot.NetgroupIDs.IDs.Count > 0 || moveToGroup.NetgroupIDs.IDs.Count > 0)
            {
                // A null setting means no choice has been stored, so the user is asked; a stored
                // value skips the dialog.
                if (_settings.PreserveClientJobs == null)
                {
                    yield return _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this, new DialogOptions
                    {
                        Title = ResHelper<Res>.Get("YesNoSaveDialog.TitleMoveClient"),
                        Buttons = new[] { DialogButton.Yes, DialogButton.No },
                        Init = o => (o as IYesNoSaveDialogViewModel)?.Init(ResHelper<Res>.Get("YesNoSaveDialog.QuestionSaveJobs"), "", "", ""),
                        IsModal = true,
                        Click = (o2, b) =>
                        {
                            var preserve = b == DialogButton.Yes;
                            // If the user ticked to save the choice, it is written to the settings
                            // and later saves skip this question.
                            if ((o2 as YesNoSaveDialogViewModel)?.SaveSelection == true)
                            {
                                _settings.PreserveClientJobs = preserve;
                            }
    
                            // The answer applies to both requests, whether or not it was stored.
                            moveToGroup.PreserveClientJobs = preserve;
                            moveToRoot.PreserveClientJobs = preserve;

                            return true;
                        }
                    });
                }
                else
                {
                    moveToGroup.PreserveClientJobs = _settings.PreserveClientJobs.Value;
                    moveToRoot.PreserveClientJobs = _settings.PreserveClientJobs.Value;
                }

                // Same flow as for jobs, but for exclusions, with its own stored setting.
                if (_settings.PreserveClientExclusions == null)
                {
                    yield return _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this, new DialogOptions
                    {
                        Title = ResHelper<Res>.Get("YesNoSaveDialog.TitleMoveClient"),
                        Buttons = new[] { DialogButton.Yes, DialogButton.No },
                        Init = o => (o as IYesNoSaveDialogViewModel)?.Init(ResHelper<Res>.Get("YesNoSaveDialog.QuestionSaveExclusions"), "", "", ""),
                        IsModal = true,
                        Click = (o2, b) =>
                        {
                            var preserve = b == DialogButton.Yes;
                            if ((o2 as YesNoSaveDialogViewModel)?.SaveSelection == true)
                            {
                                _settings.PreserveClientExclusions = preserve;
                            }
                            
                            moveToGroup.PreserveClientExclusions = preserve;
                            moveToRoot.PreserveClientExclusions = preserve;

                            return true;
                        }
                    });
                }
                else
                {
                    moveToGroup.PreserveClientExclusions = _settings.PreserveClientExclusions.Value;
                    moveToRoot.PreserveClientExclusions = _settings.PreserveClientExclusions.Value;
                }
            }

            // Clients leaving the group are sent to the root before new members are moved in; an
            // empty list skips its request.
            if (moveToRoot.NetgroupIDs.IDs.Count > 0)
            {
                yield return _adminService.InvokeAsync(s => s.BeginMoveClient, s => s.EndMoveClient, moveToRoot);
            }

            if (moveToGroup.NetgroupIDs.IDs.Count > 0)
            {
                yield return _adminService.InvokeAsync(s => s.BeginMoveClient, s => s.EndMoveClient, moveToGroup);
            }
        }

        public void UpdateView(string groupName, IEnumerable<ClientTreeItem> groupItems, IEnumerable<ClientTreeItem> availableItems, bool canRemoveClientsFromGroup)
        {
            _removeAllowed = canRemoveClientsFromGroup;
            GroupName = groupName;
            // New, name-sorted collections replace the old ones instead of being filled in place.
            GroupItems = new ObservableCollectionEx<ClientTreeItem>(groupItems.OrderBy(item => item.Name));
            AvailableItems = new ObservableCollectionEx<ClientTreeItem>(availableItems.OrderBy(item => item.Name));
            // Snapshots are taken after sorting and copied with ToList, so later Add and Remove
            // calls on the live collections leave them unchanged.
            _oldAvailableItems = AvailableItems.ToList();
            _oldGroupItems = GroupItems.ToList();
        }
    }
}
