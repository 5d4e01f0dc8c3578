/*
 * Edits the Exchange server antivirus settings for the nodes selected in the admin tree.
 * RefreshTask asks the admin service for the settings and keeps two copies: OldSettings, exactly
 * as loaded, and Settings, an editable deep clone. ApplyTask sends the ObjectComparer diff between
 * the two and then reloads. Per-field conflict flags from the server drive the Is…ConflictVisible
 * properties, and RefreshTask raises their change notifications by hand. IsCloseGapOnly prunes the
 * engine choices offered to the view, and a modal dialog edits the proxy part of Settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.PresentationModels
{
    /// <summary>
    /// MEF NonShared policy gives each import its own instance, so each one owns its engine list,
    /// its settings copies and its own SettingsView.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(ISettingsViewModel))]
    public class SettingsViewModel : ViewManageable, ISettingsViewModel
    {
        /// <summary>
        /// Conflict flags returned with the last load; null when nothing was loaded or the
        /// selection was invalid, which hides every conflict marker.
        /// </summary>
        private ExchangeConflictSettings _conflictSettings;
        /// <summary>
        /// Per-instance engine choices, because the IsCloseGapOnly setter adds and removes CloseGap
        /// in this list at run time.
        /// </summary>
        private readonly ObservableCollection<ScanParamEngines> _engineTypeCollection =
            new ObservableCollection<ScanParamEngines> { ScanParamEngines.Both, ScanParamEngines.A, ScanParamEngines.B, ScanParamEngines.CloseGap };

        /// <summary>
        /// Static, so it is built once in the static constructor and shared by every instance; each
        /// entry pairs an action with its localized label.
        /// </summary>
        private static readonly ObservableCollectionEx<ItemPair<ExchangeScanParamAction, string>>
            _actionTypeCollection;

        /// <summary>
        /// Shared list of file-type options with localized labels, also filled once in the static
        /// constructor.
        /// </summary>
        private static readonly ObservableCollectionEx<ItemPair<ScanParamFileType, string>> _defFileTypeCollection;
        private ExchangeSettingsViewModel _settings;

        /// <summary>
        /// Each of these computed flags is true only when conflict data is loaded, that field's
        /// conflict bit is set and the base IsConflictingItemsVisible is true; they raise no change
        /// events themselves, so RefreshTask notifies them after every load.
        /// </summary>
        public bool IsActionOnVirusConflictVisible => ConflictSettings != null &&
                                                      ConflictSettings.ActionOnVirusConflict &&
                                                      IsConflictingItemsVisible;

        public bool IsAutoUpdateProgramDataConflictVisible => ConflictSettings != null &&
                                                              ConflictSettings.AutoUpdateProgramDataConflict &&
                                                              IsConflictingItemsVisible;

        public bool IsAutoUpdateSigsConflictVisible => ConflictSettings != null &&
                                                       ConflictSettings.AutoUpdateSigsConflict &&
                                                       IsConflictingItemsVisible;

        public bool IsEnableOnAccessScanConflictVisible => ConflictSettings != null &&
                                                           ConflictSettings.EnableOnAccessScanConflict &&
                                                           IsConflictingItemsVisible;

        public bool IsFileTypeConflictVisible => ConflictSettings != null && ConflictSettings.FileTypeConflict &&
                                                 IsConflictingItemsVisible;

        public bool IsProxySettingsConflictVisible => ConflictSettings != null &&
                                                      ConflictSettings.ProxySettingsConflict &&
                                                      IsConflictingItemsVisible;

        public bool IsScanArchivesConflictVisible => ConflictSettings != null &&
                                                     ConflictSettings.ScanArchivesConflict &&
                                                     IsConflictingItemsVisible;

        public bool IsUseEnginesConflictVisible => ConflictSettings != null && ConflictSettings.UseEnginesConflict &&
                                                   IsConflictingItemsVisible;

        public bool IsUseHeuristicConflictVisible => ConflictSettings != null &&
                                                     ConflictSettings.UseHeuristicConflict &&
                                                     IsConflictingItemsVisible;

        /// <summary>
        /// Baseline as received from the server, stored in the base class property bag;
        /// SetChangeModuleMessage and ApplyTask diff Settings against it, and a null value means
        /// nothing is loaded.
        /// </summary>
        public ExchangeSettings OldSettings
        {
            get => GetValue<ExchangeSettings>();
            private set => SetValue(value);
        }

        public ExchangeConflictSettings ConflictSettings
        {
            get => _conflictSettings;
            set
            {
                // Change notification fires only when a different reference is assigned, so
                // setting the same object again stays silent.
                if (value != _conflictSettings)
                {
                    _conflictSettings = value;
                    NotifyPropertyChanged(() => ConflictSettings);
                }
            }
        }

        public ICommand ProxySettingsCommand { get; private set; }

        public ObservableCollection<ScanParamEngines> EngineTypeCollection => _engineTypeCollection;

        /// <summary>
        /// Setting true removes the CloseGap choice, and setting false puts it back at the end of
        /// the list. Example: if the flag goes from false to true while Settings.Engines is
        /// CloseGap, Engines first becomes All, then CloseGap is removed, so the selection never
        /// points at a missing choice. The body runs only when SetValue reports a real change, and
        /// it reads Settings, so Settings must be set first.
        /// </summary>
        public bool IsCloseGapOnly
        {
            get => GetValue(nameof(IsCloseGapOnly), false);
            set
            {
                if (SetValue(value))
                {
                    if (IsCloseGapOnly && _engineTypeCollection.Contains(ScanParamEngines.CloseGap))
                    {
                        if (Settings.Engines == ScanParamEngines.CloseGap)
                            Settings.Engines = ScanParamEngines.All;
                        _engineTypeCollection.Remove(ScanParamEngines.CloseGap);
                    }

                    if (!IsCloseGapOnly && !_engineTypeCollection.Contains(ScanParamEngines.CloseGap))
                        _engineTypeCollection.Add(ScanParamEngines.CloseGap);
                }
            }
        }

        public static ObservableCollectionEx<ItemPair<ExchangeScanParamAction, string>> ActionTypeCollection =>
            _actionTypeCollection;

        public static ObservableCollectionEx<ItemPair<ScanParamFileType, string>> DefFileTypeCollection =>
            _defFileTypeCollection;

        /// <summary>
        /// Loading and editing count as valid only when at least one Exchange node is selected.
        /// </summary>
        protected override bool IsSelectionValid => CurrentTreeItem.SelectedExchangeNodes.Any();

        public ExchangeSettingsViewModel Settings
        {
            get => _settings;
            set
            {
                if (value != _settings)
                {
                    _settings = value;
                    NotifyPropertyChanged(() => Settings);
                }
            }
        }

        /// <summary>
        /// Resource strings are read once, when the type is first used, so these labels keep the
        /// language that was active at that moment.
        /// </summary>
        static SettingsViewModel()
        {
            _actionTypeCollection = new ObservableCollectionEx<ItemPair<ExchangeScanParamAction, string>>
            {
                new ItemPair<ExchangeScanParamAction, string>(ExchangeScanParamAction.Log,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxItemProtocol")),
                new ItemPair<ExchangeScanParamAction, string>(ExchangeScanParamAction.DisinfectLog,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxItemDesinfectProtocoll")),
                new ItemPair<ExchangeScanParamAction, string>(ExchangeScanParamAction.DisinfectQuarantine,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxItemDesinfectQuarantine")),
                new ItemPair<ExchangeScanParamAction, string>(ExchangeScanParamAction.DisinfectDeleteMessage,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxItemDesinfectDeleteMessage")),
                new ItemPair<ExchangeScanParamAction, string>(ExchangeScanParamAction.DeleteAttachment,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxItemDeleteAttachment")),
                new ItemPair<ExchangeScanParamAction, string>(ExchangeScanParamAction.QuarantineMessage,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxQuarantineMessage")),
                new ItemPair<ExchangeScanParamAction, string>(ExchangeScanParamAction.DeleteMessage,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxDeleteMessage"))
            };

            _defFileTypeCollection = new ObservableCollectionEx<ItemPair<ScanParamFileType, string>>
            {
                new ItemPair<ScanParamFileType, string>(ScanParamFileType.AllFiles,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxItemAllFiles")),
                new ItemPair<ScanParamFileType, string>(ScanParamFileType.ProgramFilesOnly,
                    ResHelper<Controls.Resources.Res>.Get("Common.cmbxItemOnlyExecs"))
            };
        }

        /// <summary>
        /// Group-apply and apply-all commands get no handler and a can-execute of false, so they
        /// stay permanently disabled here; Apply and Reject are enabled only in write mode.
        /// </summary>
        [ImportingConstructor]
        public SettingsViewModel(IMessenger messenger, IViewSaveProxy saveProxy,
            IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService,
            IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync,
                new Views.SettingsView
                ())
        {
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(null, o => false);
            ApplyAllCommand = new DelegateCommand(null, o => false);
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);

            ProxySettingsCommand = new DelegateCommand(OnProxySettings);

            // DataContext is assigned last, after every command exists, so the view's bindings see
            // them all.
            View.DataContext = this;
        }

        /// <summary>
        /// Sets the save prompt shown on a module change only when there is something to lose:
        /// settings loaded, write mode on, and a non-null diff between the baseline and the edited
        /// copy. Otherwise the prompt becomes an empty string.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            if (OldSettings != null && IsWriteMode &&
                ObjectComparer.CreateDiff(OldSettings, Settings.ExchangeSettingsViewItem) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<Controls.Resources.Res>.Get("Common.MsgTextSaveSettings");
            }
            else
            {
                _moduleService.ChangeModuleMessage = string.Empty;
            }
        }

        /// <summary>
        /// Iterator method: nothing runs until the caller enumerates it, and each yielded task is
        /// one step of the refresh.
        /// </summary>
        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                IDsParam allItems;
                // An Exchange server node is queried together with its parent; any other selection
                // uses every selected client tree item that lies on the Exchange path.
                if (CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.ExchangeServer)
                {
                    allItems = new IDsParam();
                    allItems.Add(CurrentTreeItem.Current.IDParam);
                    allItems.Add(CurrentTreeItem.Current.ParentIdParam);
                }
                else
                {
                    allItems = CurrentTreeItem.SelectedClientTreeItems.Where(c => c.Type.IsOnExchangePath())
                        .ToIDsParam();
                }

                // The service gets the whole ID set plus the current item's ID, and the callback
                // below fills the view model from the result.
                yield return _adminService.InvokeAsync<GetSettingsParam, GetExchangeSettingsResult>(svc => svc.BeginGetExchangeSettings,
                    svc => svc.EndGetExchangeSettings, new GetSettingsParam
                    {
                        AllItems = allItems,
                        SelectedItem = CurrentTreeItem.Current.IDParam
                    }, a =>
                    {
                        // A null result or null settings falls back to default settings with no
                        // conflicts, the same state as an invalid selection.
                        if (a != null && a.Settings != null)
                        {
                            OldSettings = a.Settings;
                            ConflictSettings = a.ConflictSettings;
                            // Edits go to a deep clone so OldSettings stays untouched and the
                            // later diff reflects only the user's changes.
                            Settings = new ExchangeSettingsViewModel(OldSettings.DeepClone());
                            // Each conflicting entry gets the configured alias for its server
                            // name; the Select is lazy, so aliases are set while ReplaceRange
                            // enumerates it.
                            ConflictingItems.ReplaceRange(a.ConflictClients.Select(diff =>
                            {
                                diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                return diff;
                            }));
                        }
                        else
                        {
                            OldSettings = null;
                            ConflictSettings = null;
                            Settings =
                                new ExchangeSettingsViewModel(ExchangeSettings.GetDefault());
                            ConflictingItems.Clear();
                        }

                        // A null result counts as false, which restores the CloseGap choice
                        // through the setter.
                        IsCloseGapOnly = a?.IsCloseGapOnly ?? false;
                        // Repeats the setter's correction because the setter does nothing when the
                        // flag was already true from an earlier refresh, yet the new Settings may
                        // still hold CloseGap.
                        if (IsCloseGapOnly && Settings.Engines == ScanParamEngines.CloseGap)
                            Settings.Engines = ScanParamEngines.All;

                        // The computed flags below depend on the new ConflictSettings and raise
                        // nothing themselves, so each is raised here.
                        NotifyPropertyChanged(() => IsSettingsEnabled);

                        NotifyPropertyChanged(() => IsActionOnVirusConflictVisible);
                        NotifyPropertyChanged(() => IsAutoUpdateProgramDataConflictVisible);
                        NotifyPropertyChanged(() => IsAutoUpdateSigsConflictVisible);
                        NotifyPropertyChanged(() => IsEnableOnAccessScanConflictVisible);
                        NotifyPropertyChanged(() => IsFileTypeConflictVisible);
                        NotifyPropertyChanged(() => IsProxySettingsConflictVisible);
                        NotifyPropertyChanged(() => IsScanArchivesConflictVisible);
                        NotifyPropertyChanged(() => IsUseEnginesConflictVisible);
                        NotifyPropertyChanged(() => IsUseHeuristicConflictVisible);
                    });
            }
            else
            {
                // Runs the reset on the UI sync context because bound collections and properties
                // change. IsCloseGapOnly keeps its previous value here.
                yield return _uiSync.Execute(() =>
                {
                    OldSettings = null;
                    ConflictSettings = null;
                    Settings = new ExchangeSettingsViewModel(
                        ExchangeSettings
                            .GetDefault());
                    ConflictingItems.Clear();
                    NotifyPropertyChanged(nameof(IsActionOnVirusConflictVisible), nameof(IsAutoUpdateProgramDataConflictVisible),
                        nameof(IsAutoUpdateSigsConflictVisible), nameof(IsEnableOnAccessScanConflictVisible), nameof(IsFileTypeConflictVisible),
                        nameof(IsProxySettingsConflictVisible), nameof(IsScanArchivesConflictVisible), nameof(IsUseEnginesConflictVisible),
                        nameof(IsUseHeuristicConflictVisible));
                });
            }
        }

        /// <summary>
        /// Yields no task when the diff is null, so an unchanged form sends nothing to the service.
        /// </summary>
        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            var diff = ObjectComparer.CreateDiff(OldSettings, Settings.ExchangeSettingsViewItem);

            if (diff == null)
                yield break;

            // Targets are the selected client tree items on the Exchange path, and the request
            // carries the diff rather than the full settings.
            var exchangePaths = CurrentTreeItem.SelectedClientTreeItems.Where(n => n.Type.IsOnExchangePath())
                .ToIDsParam();

            yield return _adminService.InvokeAsync(svc => svc.BeginApplyExchangeSettings,
                svc => svc.EndApplyExchangeSettings, new ItemPair<IDsParam, ExchangeSettings>(exchangePaths, diff), () =>
                {
                    // After success the baseline becomes a clone of the applied edits, so
                    // CreateDiff returns null until the next change, and the pending save prompt
                    // is cleared.
                    OldSettings = Settings.ExchangeSettingsViewItem.DeepClone();
                    _moduleService.ChangeModuleMessage = string.Empty;
                });

            // Reloads from the server so the settings, conflict flags and conflicting items
            // reflect the state after the apply.
            yield return _adminService.InvokeAsync(RefreshTask(), () => { });
        }

        /// <summary>
        /// Opens the proxy dialog with the current proxy settings; on commit the dialog's
        /// SettingsUpdateProxy replaces Settings.ProxySettings, and the click handler returns true
        /// for every button.
        /// </summary>
        private void OnProxySettings(object obj)
        {
            _uiVisualizer.ShowDialogModel<IProxySettingsDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Controls.Resources.Res>.Get("ServerProxyDialog.lblDlgTitel"),
                Init = o => (o as IProxySettingsDialogViewModel)?.Init(Settings.ProxySettings),
                Click = (o, b) =>
                {
                    if (b.IsCommit())
                        Settings.ProxySettings = (o as ProxySettingsDialogViewModel)?.SettingsUpdateProxy;
                    return true;
                }
            });
        }
    }
}
