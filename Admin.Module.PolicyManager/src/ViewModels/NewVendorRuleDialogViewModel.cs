/*
 * Builds a vendor rule, which is a signer name plus a list of exclusion rules. Init passes in the
 * rule model and the client tree selection. Vendor, Description and Excludes read and write
 * through that model, and they give empty values until Init has run. The vendor comes from a file
 * picked in a selector dialog: for a local file the signature is read through native calls, and
 * for a remote file it is requested through the admin service. Exclusions are added, edited and
 * deleted through nested file and folder rule dialogs, and the grid's selection is mirrored into
 * SelectedItems so the edit and delete commands can be enabled or disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using ResM = Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using ServerModels = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// NonShared creation gives every import a new instance, so each opened dialog has its own
    /// view, model and selection.
    /// </summary>
    [Export(typeof(INewVendorRuleDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewVendorRuleDialogViewModel : ViewModel,
    INewVendorRuleDialogViewModel, IDialogViewModel
    {
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IUISyncContext _uiSync;
        private readonly IAdminServiceProvider _adminService;
        /// <summary>
        /// Set by Init. It supplies the Windows clients and tenants for the file selector and is
        /// deep-cloned for each nested rule dialog.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;
        public Control View { get; private set; }

        /// <summary>
        /// Mirrors the grid selection. OnSelectionChanged refills it completely, and the edit and
        /// delete commands read it in both their handlers and their CanExecute predicates.
        /// </summary>
        private readonly List<ApplicationControlRuleItemViewModel> _selectedItems = new List<ApplicationControlRuleItemViewModel>();
        public IList<ApplicationControlRuleItemViewModel> SelectedItems { get { return _selectedItems; } }

        public DelegateCommand SelectVendorCommand { get; private set; }
        public DelegateCommand DeleteExcludeCommand { get; private set; }
        public DelegateCommand AddExcludeCommand { get; private set; }
        public DelegateCommand  EditExcludeCommand { get; private set; }
        public DelegateCommand SelectionChangedCommand { get; private set; }

        /// <summary>
        /// Set only by Init. The value is kept in the base view model's property storage through
        /// GetValue and SetValue.
        /// </summary>
        public ApplicationControlRuleItemViewModel Model
        {
            get { return GetValue<ApplicationControlRuleItemViewModel>(); }
            private set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Reads and writes go straight to Model, and change is raised only when the value differs.
        /// Before Init the setter does nothing and the getter returns an empty string.
        /// </summary>
        public string Vendor
        {
            get { return Model != null ? Model.Vendor : string.Empty; }
            set
            {
                if (Model != null && value != Model.Vendor)
                {
                    Model.Vendor = value;
                    NotifyPropertyChanged(new[] { "Vendor" });
                }
            }
        }

        public string Description
        {
            get { return Model != null ? Model.Description : string.Empty; }
            set
            {
                if (Model != null && value != Model.Description)
                {
                    Model.Description = value;
                    NotifyPropertyChanged(new[] { "Description" });
                }
            }
        }

        /// <summary>
        /// With no model, each read returns a new empty collection, so items added to it are not
        /// stored anywhere.
        /// </summary>
        public ObservableCollectionEx<ApplicationControlRuleItemViewModel> Excludes
        {
            get { return Model != null ? Model.Excludes : new ObservableCollectionEx<ApplicationControlRuleItemViewModel>(); }
        }

        [ImportingConstructor]
        public NewVendorRuleDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService,  IAdminServiceSettings serviceSettings, IUISyncContext uiSync)
        {
            SelectVendorCommand = new DelegateCommand(OnSelectVendor);
            // Edit is enabled only when exactly one exclusion is selected, and delete when one or
            // more are. Both predicates are re-evaluated when OnSelectionChanged raises
            // CanExecuteChanged.
            EditExcludeCommand = new DelegateCommand(OnEditExclude, o=>SelectedItems.Count == 1);
            DeleteExcludeCommand = new DelegateCommand(OnDeleteExclude, o=>SelectedItems.Count > 0);
            AddExcludeCommand = new DelegateCommand(OnAddExclude);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            _uiSync = uiSync;
            _serviceSettings = serviceSettings;
            // The view is created here and bound to this instance, so it exists before Init and
            // before the dialog service shows it.
            View = new NewVendorRuleDialog();
            View.DataContext = this;
        }

        public void Init(ApplicationControlRuleItemViewModel model, ClientTreeSelectEventParam p)
        {
            Model = model;
            _currentTreeItem = p;
            // Model is replaced as a whole, so the three properties derived from it are announced
            // again for the bindings to refresh.
            NotifyPropertyChanged(new[] { "Vendor", "Description", "Excludes" });
        }

        /// <summary>
        /// Opens a file selector limited to the Windows clients of the current selection, with
        /// manual entry off. On commit, a local file has its signer read at once. A remote file
        /// queues GetFileInfoTask, and the selector closes without waiting for the result.
        /// </summary>
        private void OnSelectVendor(object obj)
        {
            var dlg = new DialogOptions
            {
                Title = ResHelper<ResM.Res>.Get("ExcludePathsDialog.SearchFile"),
                Init = (o) =>
                {
                    ((FileFolderSelectorDialogViewModel)o).Init(
                        type: ClientItemSelectorType.DenyFile,
                        clientTreeItems: _currentTreeItem.SelectedWindowsClients,
                        tenantItems: _currentTreeItem.ReadTenants(),
                        allowManualEntry: false);
                },
                Click = (o, b) =>
                {
                    // Cancel closes the selector without changes. Returning false from Click keeps
                    // the selector open.
                    if (!b.IsCommit()) return true;
                    var dlg_m = (FileFolderSelectorDialogViewModel)o;
                    if (!dlg_m.IsValid) return false;
                    var path = dlg_m.SelectedFileName;
                    var nameParam = dlg_m.SelectedMachine;
                    
                    if (dlg_m.IsLocal)
                    {
                        StringBuilder sb = new StringBuilder(1024);
                        // Calls the native entry point that matches the process bitness. Both
                        // calls fill sb with at most 1024 characters.
                        if (Environment.Is64BitProcess)
                            NativeMethods.GetSigner64(path, sb, 1024);
                        else
                            NativeMethods.GetSigner(path, sb, 1024);
                        // An empty signer shows a warning and returns false, so the user can pick
                        // another file.
                        if (sb.Length < 1)
                        {
                            _uiVisualizer.ShowWarning(ResHelper<Res>.Get("NewVendorRuleDialog.NoVendor"));
                            return false;
                        }
                        // Model is written directly, bypassing the Vendor setter, so the change
                        // notification is raised explicitly afterwards.
                        Model.Vendor = sb.ToString();
                        NotifyPropertyChanged(new[] { "Vendor", "Description", "Excludes" });
                    }
                    else
                    {
                        // Fire-and-forget: Vendor is set later by the query callback inside
                        // GetFileInfoTask.
                        _adminService.InvokeAsync(GetFileInfoTask(dlg_m.SelectedMachine, path), null);
                    }
                    return true;
                }
            };
            _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(this, dlg);
        }

        /// <summary>
        /// Iterator run by the admin service. It first yields the file-info query, whose callback
        /// sets Vendor when the result carries a vendor name. When the service resumes the
        /// iterator, a warning dialog is yielded if no vendor arrived. The locals are captured by
        /// the callback, so its outcome is visible after the yield.
        /// </summary>
        IEnumerable<Task> GetFileInfoTask(NameParam machineName, string path)
        {
            var    hasResult = false;
            var    error     = BrowseClientResultError.None;
            yield return _adminService
                .InvokeAsync<FileInfoQuery, FileInfoResult>(
                     b => b.BeginGetFileInfo, 
                     e => e.EndGetFileInfo,
                     new FileInfoQuery { MachineName = machineName, Path = path }, 
                     r =>
                     {
                         {
                             // A null result, a null FileInfo or an empty vendor all leave
                             // hasResult false and the model unchanged.
                             if (!string.IsNullOrEmpty(r?.FileInfo?.FileVendor))
                             {
                                 hasResult = true;
                                 Model.Vendor = r.FileInfo.FileVendor;
                                 NotifyPropertyChanged(new[] { "Vendor", "Description", "Excludes" });
                             }
                         }
                     });
            if (!hasResult)
            {
                // The NotClearlyIdentifiable value picks the client-identification warning, and
                // every other value shows the generic no-vendor warning.
                if (error == BrowseClientResultError.NotClearlyIdentifiable)
                    yield return _uiVisualizer.ShowWarning(ResHelper<Res>.Get("NewVendorRuleDialog.ClientNotClearlyIdentifiable"));
                else
                    yield return _uiVisualizer.ShowWarning(ResHelper<Res>.Get("NewVendorRuleDialog.NoVendor"));
            }
        }


        /// <summary>
        /// Edits the first selected exclusion, which is the only one since the command needs
        /// exactly one. Its UseCase picks the file or folder dialog, and any other use case does
        /// nothing. On commit, the edited item replaces the original only when CreateDiff finds a
        /// difference.
        /// </summary>
        private void OnEditExclude(object obj)
        {
            switch (_selectedItems.First().UseCase)
            {
                case UseCase.File:
                    {
                        // A new item is built from the selected rule, and the nested dialog edits
                        // that item. The original stays in Excludes unless the commit below
                        // replaces it.
                        var newItem = new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem(_selectedItems.First().Rule));

                        _uiVisualizer.ShowDialogModel<INewFileRuleDialogViewModel>(this, new DialogOptions
                        {
                            Title = ResHelper<Res>.Get("NewFileRuleDialog.Title"),
                            Init = o =>
                            {
                                ((NewFileRuleDialogViewModel)o).Init(newItem, _currentTreeItem.DeepClone());
                            },
                            Click = (o, b) =>
                            {
                                if (!b.IsCommit()) return true;
                                var dlg_m = o as NewFileRuleDialogViewModel;
                                if (!dlg_m.IsValid) return false;
                                // A null diff means the two rules are the same, so the edited item
                                // is dropped and the list is left as it was.
                                var newOption = ObjectComparer.CreateDiff(_selectedItems.First().Rule, newItem.Rule);
                                if (newOption != null)
                                {
                                    // The replacement is flagged as added and no longer undefined,
                                    // which is how it is marked as a new entry.
                                    newItem.Added = true;
                                    newItem.IsUndef = false;
                                    // The new item is added before the original is removed.
                                    // _selectedItems.First() still refers to the original at this
                                    // point.
                                    Excludes.Add(newItem);
                                    Excludes.Remove(_selectedItems.First());
                                }
                                return true;
                            }
                        });
                    }
                    break;

                case UseCase.Folder:
                    {
                        var newItem = new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem(_selectedItems.First().Rule));

                        _uiVisualizer.ShowDialogModel<INewFolderRuleDialogViewModel>(this, new DialogOptions
                        {
                            Title = ResHelper<Res>.Get("NewFolderRuleDialog.Title"),
                            Init = o =>
                            {
                                ((NewFolderRuleDialogViewModel)o)?.Init(newItem, _currentTreeItem.DeepClone());
                            },
                            Click = (o, b) =>
                            {
                                if (!b.IsCommit()) return true;
                                var dlg_m = o as NewFolderRuleDialogViewModel;
                                if (!dlg_m.IsValid) return false;
                                var newOption = ObjectComparer.CreateDiff(_selectedItems.First().Rule, newItem.Rule);
                                if (newOption != null)
                                {
                                    newItem.Added = true;
                                    newItem.IsUndef = false;
                                    Excludes.Add(newItem);
                                    Excludes.Remove(_selectedItems.First());
                                }
                                return true;
                            }
                        });
                    }
                    break;
            }
        }

        /// <summary>
        /// A chooser dialog asks for the rule type, then the matching file or folder dialog opens
        /// on a fresh item. The chooser itself returns true right after starting the nested dialog.
        /// The item is appended to Model.Excludes only when the nested dialog commits with valid
        /// input.
        /// </summary>
        private void OnAddExclude(object obj)
        {
            _uiVisualizer.ShowDialogModel<INewRuleDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("ApplicationControlView.NewRule"),
                Init = o =>
                {
                    ((INewRuleDialogViewModel)o)?.Init(false);
                },
                Click = (o, b) =>
                {
                    if (!b.IsCommit()) return true;
                    var ruleType = ((NewRuleDialogViewModel)o).Type;
                    ApplicationControlRuleItemViewModel model = null;

                    switch (ruleType)
                    {
                        case NewRuleDialogViewModel.RuleType.File:
                            model = new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem
                                                                            {
                                                                                UseCase = UseCase.File
                                                                            });

                            _uiVisualizer.ShowDialogModel<INewFileRuleDialogViewModel>(this, new DialogOptions
                            {
                                Title = ResHelper<Res>.Get("NewFileRuleDialog.Title"),
                                Init = p =>
                                {
                                    ((NewFileRuleDialogViewModel)p).Init(model, _currentTreeItem.DeepClone());
                                },
                                Click = (o2, b2) =>
                                {
                                    if (!b2.IsCommit()) return true;
                                    var dlg_m = o2 as NewFileRuleDialogViewModel;
                                    if (dlg_m != null && dlg_m.IsValid)
                                    {
                                        if (model != null)
                                        {
                                            Model.Excludes.Add(model);
                                            NotifyPropertyChanged(new[] { "Excludes" });
                                        }
                                        return true;
                                    }
                                    // Invalid input or a missing view model keeps the file rule
                                    // dialog open.
                                    return false;
                                }
                            });
                            break;

                        case NewRuleDialogViewModel.RuleType.Folder:
                            model = new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem
                            {
                                UseCase = UseCase.Folder,
                                ApplicationSubPath = 1
                            });

                            _uiVisualizer.ShowDialogModel<INewFolderRuleDialogViewModel>(this, new DialogOptions
                            {
                                Title = ResHelper<Res>.Get("NewFolderRuleDialog.Title"),
                                Init = p =>
                                {
                                    ((NewFolderRuleDialogViewModel)p)?.Init(model, _currentTreeItem.DeepClone());
                                },
                                Click = (o2, b2) =>
                                {
                                    if (!b2.IsCommit()) return true;
                                    var dlg_m = o2 as NewFolderRuleDialogViewModel;
                                    if (dlg_m.IsValid)
                                    {
                                        if (model != null)
                                        {
                                            Model.Excludes.Add(model);
                                            NotifyPropertyChanged(new[] { "Excludes" });
                                        }
                                        return true;
                                    }
                                    // Invalid input keeps the folder rule dialog open.
                                    return false;
                                }
                            });
                            break;
                    }

                    return true;
                }
            });
        }


        /// <summary>
        /// Also bound to keyboard input. A key event for any key other than Delete is ignored, and
        /// any other argument goes straight to the confirmation prompt.
        /// </summary>
        private void OnDeleteExclude(object obj)
        {
            if (obj is MapKeyboardEventArgs)
            {
                if ((obj as MapKeyboardEventArgs)?.Key != Key.Delete)
                    return;
            }
            _uiVisualizer.ShowYesNo(ResHelper<ResM.Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Confirmation, r =>
            {
                if (r == CustomDialogResults.Yes)
                {
                    // After Yes, every selected exclusion is removed. _selectedItems itself is not
                    // cleared here; it changes only through OnSelectionChanged.
                    Model.Excludes.RemoveRange(SelectedItems);
                    NotifyPropertyChanged(new[] { "Excludes" });
                }
            });

        }
        
        /// <summary>
        /// Only MapSelectorEventArgs replace the selection, and any other argument leaves it
        /// unchanged. The commands are then refreshed so their enabled state matches the new count.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs)
            {
                _selectedItems.Clear();
                _selectedItems.AddRange((obj as MapSelectorEventArgs).SelectedItems.Cast<ApplicationControlRuleItemViewModel>());
                DeleteExcludeCommand.RaiseCanExecuteChanged();
                EditExcludeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The dialog can be confirmed only once a vendor is set. Model is read directly, so Init
        /// must run first.
        /// </summary>
        public bool IsValid { get { return !string.IsNullOrEmpty(Model.Vendor); } }
    }
}
