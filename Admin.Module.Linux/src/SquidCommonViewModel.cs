/*
 * Lets an operator view and edit Squid proxy settings for the selected tree nodes, including
 * blacklist entries. RefreshTask loads settings through the admin service. It keeps the raw result
 * in OldSettings and wraps a deep clone in Settings, so later edits can be diffed against the
 * loaded state. Blacklist entries are added, edited, deleted, imported and exported through
 * dialogs, and edits only set Added and Deleted flags on items rather than removing them.
 * ApplyTask sends either that diff or a full copy, then yields a refresh so the newly stored
 * settings become the next baseline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ISquidCommonViewModel = Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels.ISquidCommonViewModel;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Linux.Resources.Res;
using Newtonsoft.Json;
using System.ComponentModel.Composition;
using System.IO;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels
{
    /// <summary>
    /// MEF builds a new instance for every import because of the NonShared creation policy.
    /// </summary>
    [Export(typeof(ISquidCommonViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class SquidCommonViewModel : ViewManageable, ISquidCommonViewModel, IAttachable
    {
        /// <summary>
        /// Mirrors the grid selection and is filled only by OnSelectionChanged; the collection is
        /// readonly and its contents are replaced in place, so bindings keep the same object.
        /// </summary>
        private readonly ObservableCollectionEx<SquidBlacklistItemViewModel> _selectedBlacklistItems = new ObservableCollectionEx<SquidBlacklistItemViewModel>();

        /// <summary>
        /// The editable copy, swapped for a whole new wrapper on every refresh.
        /// </summary>
        private SquidSettingsViewModel _settings;

        public bool IsEnableReportsConflictVisible
        {
            get
            {
                // False whenever OldSettings is null, which happens after a refresh with no stored
                // settings or no valid selection; RefreshTask raises change notification for this
                // and the two flags below, since they have no setter of their own.
                return OldSettings != null && OldSettings.EnableReportsConflict && IsConflictingItemsVisible;
            }
        }

        public bool IsEnableSecSrvConflictVisible
        {
            get
            {
                return OldSettings != null && OldSettings.EnableSecSrvConflict && IsConflictingItemsVisible;
            }
        }

        public bool IsEnableVirusScanConflictVisible
        {
            get
            {
                return OldSettings != null && OldSettings.EnableVirusScanConflict && IsConflictingItemsVisible;
            }
        }

        /// <summary>
        /// The server result as received; Settings wraps a deep clone of its SquidSettings, so user
        /// edits never reach this object and CreateDiff can compare the two.
        /// </summary>
        public Database.Infrastructure.Linux.GetSquidSettingsResult OldSettings
        {
            get
            {
                return GetValue<Database.Infrastructure.Linux.GetSquidSettingsResult>(nameof(OldSettings));
            }
            private set
            {
                SetValue(nameof(OldSettings), value);
            }
        }

        public ICommand EditCommand { get; private set; }

        public ICommand DenyCommand { get; private set; }

        public ICommand AllowCommand { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }

        public ICommand EditItemCommand { get; private set; }

        public ICommand AddItemCommand { get; private set; }

        public ICommand DeleteItemCommand { get; private set; }

        public ObservableCollectionEx<SquidBlacklistItemViewModel> SelectedBlacklistItems
        {
            get
            {
                return _selectedBlacklistItems;
            }
        }

        public SquidSettingsViewModel Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                // Notifies only when a different wrapper instance is assigned.
                if (value != _settings)
                {
                    _settings = value;
                    NotifyPropertyChanged(new [] { nameof(Settings) });
                }
            }
        }

        /// <summary>
        /// True only when at least one Squid node is selected; RefreshTask uses it to choose
        /// between loading and resetting to defaults.
        /// </summary>
        protected override bool IsSelectionValid
        {
            get
            {
                return CurrentTreeItem.SelectedSquidNodes.Any();
            }
        }

        [ImportingConstructor]
        public SquidCommonViewModel(IMessenger messenger,
                                    IViewSaveProxy saveProxy,
                                    UIVisualizerService.IUIVisualizerService uiVisualizer,
                                    IAdminServiceSettings serviceSettings,
                                    IUISyncContext uiSync,
                                    IAdminServiceProvider adminService,
                                    IModuleContextService moduleService,
                                    IAdminSettings settings) : base (messenger,
                                                                     saveProxy,
                                                                     uiVisualizer,
                                                                     serviceSettings,
                                                                     adminService,
                                                                     moduleService,
                                                                     settings,
                                                                     uiSync,
                                                                     new SquidView())
        {
			// Apply and Reject follow write mode, while the group and apply-all commands get a
			// predicate that returns false, so they cannot execute from this view model.
			ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
			ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => false);
			ApplyAllCommand = new DelegateCommand(OnApplyAll, o => false);
			RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);

            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            AddItemCommand = new DelegateCommand(OnAddExclude);
            // Edit and delete need one or more selected blacklist items, and export needs loaded
            // Settings with at least one item; OnSelectionChanged requeries the first two.
            EditItemCommand = new DelegateCommand(OnEditExclude, _ => SelectedBlacklistItems.Any());
            DeleteItemCommand = new DelegateCommand(OnDeleteExclude, _ => SelectedBlacklistItems.Any());
            ExportCommand = new DelegateCommand(OnExport, _ => Settings != null && Settings.BlacklistItems.Any());
            ImportCommand = new DelegateCommand(OnImport);
            // The data context is set last, after every command exists, so the first binding pass
            // sees them all.
            View.DataContext = this;
        }

        public ICommand ImportCommand { get; }
        public ICommand ExportCommand { get; }

        private void OnSelectionChanged(object obj)
        {
            // Arguments of any other type leave the selection as it was, but the commands below
            // are still requeried.
            if (obj is MapSelectorEventArgs args)
            {
                // The cast throws if the grid reports an item that is not a
                // SquidBlacklistItemViewModel.
                _selectedBlacklistItems.ReplaceRange(args.SelectedItems.Cast<SquidBlacklistItemViewModel>());
            }

            DeleteItemCommand.RaiseCanExecuteChanged();
            EditItemCommand.RaiseCanExecuteChanged();
        }
        private void OnEditExclude(object obj)
        {
            // An edit replaces the entry instead of changing it: the original is flagged Deleted
            // and a new Added entry is inserted right after it.
            _uiVisualizer.ShowDialogModel<ISquidBlacklistItemDialogViewModel>(this,
                new UIVisualizerService.DialogOptions
                {
                    Title = ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.Linux.Resources.Res>.Get("SquidView.TitleEdit"),
                    Init = o => (o as ISquidBlacklistItemDialogViewModel)?.Init(SelectedBlacklistItems.First()),
                    Click = (o, b) =>
                    {
                        // A non-commit button returns true with no change; an invalid dialog
                        // returns false before any item is touched.
                        if (!b.IsCommit())
                            return true;

                        var squidBlacklistItemDialogViewModel = o as SquidBlacklistItemDialogViewModel;
                        if (!squidBlacklistItemDialogViewModel.IsValid())
                            return false;

                        // Only the first selected item is edited; with three rows selected, the
                        // other two stay as they are.
                        SelectedBlacklistItems.First().Deleted = true;
                        SelectedBlacklistItems.First().IsUndef = false;

                        var squidBlacklistItem = new SquidBlacklistItem()
                        {
                            Definition = squidBlacklistItemDialogViewModel.Definition,
                            Type = squidBlacklistItemDialogViewModel.Type,
                            Added = true
                        };

                        // The duplicate check uses the equality SquidBlacklistItem defines; if a
                        // match exists, the original still stays flagged Deleted and nothing is
                        // inserted. Otherwise, with the original at index 2, the new entry goes to
                        // index 3.
                        if (!Settings.BlacklistItems.Select(item => item.ExcludeItem).ToList().Contains(squidBlacklistItem))
                            Settings.BlacklistItems.Insert(Settings.BlacklistItems.IndexOf(SelectedBlacklistItems.First()) + 1,
                                                           new SquidBlacklistItemViewModel(squidBlacklistItem));

                        return true;
                    }
                });
        }
        /// <summary>
        /// Same flow as editing, but there is no Init and no existing item is flagged, and the new
        /// entry is appended at the end.
        /// </summary>
        private void OnAddExclude(object obj)
        {
            _uiVisualizer.ShowDialogModel<ISquidBlacklistItemDialogViewModel>(this,
                new UIVisualizerService.DialogOptions
                {
                    Title = ResHelper<Res>.Get("SquidView.TitleNew"),
                    Click = (o, b) =>
                    {
                        if (!b.IsCommit())
                            return true;

                        var squidBlacklistItemDialogViewModel = o as SquidBlacklistItemDialogViewModel;
                        if (!squidBlacklistItemDialogViewModel.IsValid())
                            return false;

                        SquidBlacklistItem squidBlacklistItem = new SquidBlacklistItem()
                        {
                            Definition = squidBlacklistItemDialogViewModel.Definition,
                            Type = squidBlacklistItemDialogViewModel.Type,
                            Added = true
                        };

                        // A duplicate is skipped silently, and the callback still returns true.
                        if (!Settings.BlacklistItems.Select(item => item.ExcludeItem).ToList().Contains(squidBlacklistItem))
                            Settings.BlacklistItems.Add(new SquidBlacklistItemViewModel(squidBlacklistItem));

                        return true;
                    }
                });
        }
        /// <summary>
        /// Only flags the selected items as Deleted after a Yes answer, leaving them in the list;
        /// any other answer changes nothing.
        /// </summary>
        private void OnDeleteExclude(object obj)
        {
            _uiVisualizer.ShowYesNo(ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.ConfirmDelete"), UIVisualizerService.CustomDialogIcons.Warning,
                r =>
                {
                    if (r == UIVisualizerService.CustomDialogResults.Yes)
                    {
                        foreach (var item in SelectedBlacklistItems)
                            item.Deleted = true;
                    }

                });
        }
        /// <summary>
        /// Writes a JSON array of Type and Definition pairs for every entry in BlacklistItems,
        /// including entries flagged Deleted, because there is no filter; the Added and Deleted
        /// flags are not written.
        /// </summary>
        private void OnExport(object obj)
        {
            _uiVisualizer.ShowSaveFileDialog(this,
                new UIVisualizerService.FileDialogOptions
                {
                    Title = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.Export"),
                    DefaultExt = ".json",
                    Filter = "(.json)|*.json"
                },
                (stream, _, error) =>
                {
                    // A dialog error is shown and nothing is written; a null stream without an
                    // error also writes nothing.
                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        _uiVisualizer.ShowError(error);
                        return;
                    }

                    if (stream != null)
                        using (var writer = new StreamWriter(stream))
                        {
                            var serializer = new JsonSerializer();
                            serializer.Serialize(writer,
                                                 Settings.BlacklistItems.Select(item => new SquidBlackListImportExportModel(item.Type,
                                                                                                                            item.Definition))
                                                                            .ToList());
                        }
                });
        }

        /// <summary>
        /// Appends every entry from the file as Added, with no duplicate check, unlike add and
        /// edit.
        /// </summary>
        private void OnImport(object obj)
        {
            _uiVisualizer.ShowOpenFileDialog(this,
                new UIVisualizerService.FileDialogOptions
                {
                    Title = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.Import"),
                    DefaultExt = ".json",
                    Filter = "(.json)|*.json"
                },
                (fi, error) =>
                {
                    if (fi != null)
                        try
                        {
                            using (var reader = new StreamReader(fi.OpenRead()))
                            {
                                var serializer = new JsonSerializer();
                                // If the file deserializes to null, items.Select throws, and the
                                // catch below handles it like any other read failure.
                                var items = serializer.Deserialize(reader, typeof(List<SquidBlackListImportExportModel>)) as List<SquidBlackListImportExportModel>;
                                Settings.BlacklistItems.AddRange(items.Select(li => new SquidBlacklistItemViewModel(new SquidBlacklistItem()
                                {
                                    Type = li.Type,
                                    Definition = li.Definition,
                                    Added = true
                                })));
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception text only marks failure; the user sees the generic
                            // import error, not this message.
                            error = ex.Message;
                        }

                    // A cancelled dialog (fi null) also reaches the import error message.
                    if (fi == null || !string.IsNullOrEmpty(error))
                    {
                        _uiVisualizer.ShowError(ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.ImportError"));
                    }
                });
        }
        /// <summary>
        /// Sets a save prompt only in write mode with loaded settings and a non-null diff;
        /// otherwise it clears the message. Settings is assumed non-null here because RefreshTask
        /// sets it alongside OldSettings.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            if (OldSettings != null && IsWriteMode && ObjectComparer.CreateDiff(OldSettings.SquidSettings, Settings.Settings) != null)
                _moduleService.ChangeModuleMessage = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.MsgTextSaveSettings");
            else
                _moduleService.ChangeModuleMessage = string.Empty;
        }
        /// <summary>
        /// Yields exactly one task: with a valid selection it fetches settings, otherwise it resets
        /// the view to defaults on the UI sync context.
        /// </summary>
        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                yield return _adminService.InvokeAsync(s => s.BeginGetSquidSettings, s => s.EndGetSquidSettings,
                                                                new GetSettingsParam
                                                                {
                                                                    AllItems = CurrentTreeItem.SelectedClientTreeItems.Where(c => c.Type.IsOnSquidPath()).ToIDsParam(),
                                                                    SelectedItem = CurrentTreeItem.Current.IDParam,
                                                                },
                                                                (GetSquidSettingsResult settings) =>
                                                                {
                                                                    if (settings.SquidSettings != null)
                                                                    {
                                                                        // The deep clone keeps OldSettings.SquidSettings
                                                                        // untouched by edits, which CreateDiff in ApplyTask
                                                                        // and SetChangeModuleMessage relies on.
                                                                        Settings = new SquidSettingsViewModel(settings.SquidSettings.DeepClone());
                                                                        OldSettings = settings;
                                                                    }
                                                                    else
                                                                    {
                                                                        // With no stored settings, OldSettings becomes null,
                                                                        // so the conflict flags read false and ApplyTask
                                                                        // sends a full copy instead of a diff.
                                                                        Settings = new SquidSettingsViewModel(SquidSettings.GetDefault());
                                                                        OldSettings = null;
                                                                    }

                                                                    if (settings.ConflictingClients != null)
                                                                    {
                                                                        ConflictingItems.ReplaceRange(settings.ConflictingClients.Select(diff =>
                                                                        {
                                                                            // Mutates each returned diff in place, filling its
                                                                            // alias from the configured server name.
                                                                            diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                                                            return diff;
                                                                        }));
                                                                    }
                                                                    else
                                                                    {
                                                                        ConflictingItems.Clear();
                                                                    }

                                                                    // These are computed properties with no setters, so
                                                                    // they must be raised by hand after Settings and
                                                                    // OldSettings change.
                                                                    NotifyPropertyChanged(new []
                                                                    {
                                                                        nameof(IsSettingsEnabled),
                                                                        nameof(IsEnableReportsConflictVisible),
                                                                        nameof(IsEnableSecSrvConflictVisible),
                                                                        nameof(IsEnableVirusScanConflictVisible)
                                                                    });
                                                                });
            }
            else
            {
                yield return _uiSync.Execute(() =>
                {
                    OldSettings = null;
                    Settings = new SquidSettingsViewModel(SquidSettings.GetDefault());
                    ConflictingItems.Clear();
                    NotifyPropertyChanged(new [] { nameof(IsSettingsEnabled), nameof(IsEnableReportsConflictVisible), nameof(IsEnableSecSrvConflictVisible), nameof(IsEnableVirusScanConflictVisible) });
                });
            }
        }
        /// <summary>
        /// For ApplyType.ForSelected with loaded settings, the payload is only the diff; in every
        /// other case it is a full deep clone. A null diff means nothing changed, so no apply call
        /// or refresh is made.
        /// </summary>
        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            var payLoad = (applyType == ApplyType.ForSelected) && (OldSettings != null)
                ? ObjectComparer.CreateDiff(OldSettings.SquidSettings, Settings.Settings)
                : Settings.Settings.DeepClone();

            if (payLoad == null)
                yield break;

            var param = new ApplySettingsByIDParam<SquidSettings>
            {
                NetgroupIDs = applyType == ApplyType.ForClientGroup
                    ? CurrentTreeItem.ClientSiblings.ToIDsParam()
                    : CurrentTreeItem.SelectedSquidNodes.ToIDsParam(),
                PayLoad = payLoad,
                ApplyForGroup = applyType != ApplyType.ForSelected
            };

            yield return _adminService.InvokeAsync(s => s.BeginApplySquidSettings, s => s.EndApplySquidSettings, param, null);

            // The refresh comes after the apply, so the reloaded settings replace OldSettings and
            // later diffs start from the applied state.
            yield return _adminService.InvokeAsync(RefreshTask(), () => { });
        }
    }
}
