/*
 * Drives the page for on-access monitor settings on the client nodes selected in the tree. A tree
 * selection resets the per-node state and the action lists that were built for the previous node
 * type. RefreshTask then either loads the stored settings and conflict data from the admin
 * service, or falls back to defaults when the selection is not valid. The loaded result is kept in
 * OldSettings as the baseline, and edits go to the Settings view model. ApplyTask sends either the
 * whole settings or only their difference from the baseline, then refreshes again. Commands edit
 * the exclusion list (add, edit, delete, import, export) and open the limit and whitelist dialogs.
 */
using System;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Misc;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using Telerik.Windows.Controls;
using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using DelegateCommand = Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition.DelegateCommand;



namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// Because the creation policy is NonShared, every import of IMonitorViewModel gets its own
    /// instance, with its own selection, settings and exclusion state.
    /// </summary>
    [Export(typeof(IMonitorViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MonitorViewModel : ViewManageable, IMonitorViewModel
    {
        #region Fields

        /// <summary>
        /// Holds the lists behind the action, archive action, scan mode, behaviour and beast
        /// comboboxes. The constructor sets it before the view's DataContext, so bindings never
        /// read it while it is null.
        /// </summary>
        private ComboboxEntrys _comboboxEntries;
        /// <summary>
        /// The engine list shown in the engine combobox. TreatAsCloseGap removes CloseGap from this
        /// same collection and adds it back, so the combobox and that setter always work on one
        /// shared instance.
        /// </summary>
        private readonly ObservableCollection<GuardParamEngineType> _engines = ComboboxEntrys.Values<GuardParamEngineType>();
        /// <summary>
        /// Taken from each successful load and read only by CheckDisabledMonitorCheck, which uses
        /// it to decide whether turning the monitor off raises a warning.
        /// </summary>
        private bool _appCtrlEnabled;
        /// <summary>
        /// Rebuilt on every tree selection, with one entry per server that lists the tenant ids
        /// found for it. It is handed unchanged to the Init of each whitelist dialog.
        /// </summary>
        private List<CollectionItemPair<long?, string>> _tenantServerMapping;
        /// <summary>
        /// Backing field of Settings. The combobox properties read it directly, so they assume a
        /// load or a default has already filled it.
        /// </summary>
        private MonitorSettingsViewModel _monitorSettings;
        /// <summary>
        /// Mirrors the selection in the exclusion grid. OnSelectionChanged replaces its contents,
        /// and RefreshTask and CancelSettings empty it. Because it is a plain list,
        /// IsExcludeItemSelected and the command states are raised by hand after each change.
        /// </summary>
        private readonly List<ExcludeItemViewModel> _selectedExcludes = new List<ExcludeItemViewModel>();
        /// <summary>
        /// Set only in ApplyClientTreeSelection. The dialogs, the apply payload and the node-typed
        /// action lists read the current node's name and type from it.
        /// </summary>
        private ClientTreeSelectEventParam _currentTreeItem;
        /// <summary>
        /// Replaced with the tenants of the current tree item on each load of a valid selection,
        /// and passed as an array to the whitelist dialogs.
        /// </summary>
        private readonly ObservableCollectionEx<TenantItem> _tenants = new ObservableCollectionEx<TenantItem>();

        /// <summary>
        /// Cache of virus actions, each tagged with the node type it was built for. The public
        /// getter fills it when it is empty, and ApplyClientTreeSelection empties it so that it is
        /// rebuilt for the next node type.
        /// </summary>
        private readonly
            ObservableCollection<ActionEntryWithNodeType>
            _actionEntriesWithNodeTypeProperty = new ObservableCollection<ActionEntryWithNodeType>();

        /// <summary>
        /// Archive counterpart of the action cache above. It follows the same lazy fill and follows
        /// the same reset on each tree selection.
        /// </summary>
        private readonly
            ObservableCollection<ArchiveActionEntryWithNodeType>
            _archiveActionEntriesWithNodeTypeProperty = new ObservableCollection<ArchiveActionEntryWithNodeType>();

        /// <summary>
        /// Fixed list of file type choices for its combobox. Nothing in this class changes it after
        /// construction.
        /// </summary>
        private readonly ObservableCollection<FileTypeParam> _fileTypes = ComboboxEntrys.Values<FileTypeParam>();


        #endregion Fields

        #region Commands

        /// <summary>
        /// Every command here is created once in the constructor, and no other member of this class
        /// writes the private setters again.
        /// </summary>
        public ICommand CompressedSettingsCommand { get; private set; }

        public ICommand FilesMaxSizeSettingsCommand { get; private set; }

        public ICommand CheckDisabledMonitorCheckCommand { get; private set; }

        public ICommand EditBBWhitelistCommand { get; private set; }

        public ICommand EditBeastWhitelistCommand { get; private set; }

        public ICommand EditExploitWhitelistCommand { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }

        public ICommand DeleteExcludeCommand { get; private set; }

        public ICommand EditExcludeCommand { get; private set; }

        public ICommand AddExcludeCommand { get; private set; }

        public ICommand ImportCommand { get; private set; }

        public ICommand ExportCommand { get; private set; }

        public ICommand CheckKeyboardGuardOptionCommand { get; private set; }

        public ICommand EditAntiRansomwareWhitelistCommand { get; private set; }

        #endregion Commands

        #region Properties

        /// <summary>
        /// The Enabled flag is nullable, so a null value counts as off here, the same as false. The
        /// page must also not have its Windows options disabled.
        /// </summary>
        public bool IsScanModeEnabled => (Settings.Enabled == true) && !DisableWindowsOptions;

        /// <summary>
        /// Read by IsScanModeEnabled and IsEngineSelectionEnabled, and when set it turns off scan
        /// mode and engine choice.
        /// </summary>
        public bool DisableWindowsOptions
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// Like the flags below, it is kept in the base property store and can only be set from
        /// inside this class.
        /// </summary>
        public bool IsLimaClientSelected
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// Gates FilesMaxSizeSettingsCommand, so the dialog for the maximum file size can only be
        /// opened while this flag is set.
        /// </summary>
        public bool IsMacClientSelected
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// A true value makes IsSelectionValid false, so RefreshTask shows defaults instead of
        /// loading. It also disables CheckKeyboardGuardOptionCommand.
        /// </summary>
        public bool IsLinuxOrRSSClientSelected
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// A Windows agent gets the behaviour monitor only when its settings lack the beast
        /// capability. For example, an agent that reports HasBeastCapability as false shows the
        /// behaviour monitor and not beast. A Windows group counts as having both.
        /// </summary>
        public bool HasBehaviorMonitorCapability
        {
            get
            {
                return CurrentTreeItem != null && ((CurrentTreeItem.Current.Type.IsWindowsAgent() &&
                                                    !Settings.MonitorSettings.HasBeastCapability) ||
                                                   CurrentTreeItem.Current.Type.IsGroupOnWindowsPath());
            }
        }

        /// <summary>
        /// This is the opposite test of HasBehaviorMonitorCapability for a single Windows agent. A
        /// Windows group again always qualifies, because it may contain agents of either kind.
        /// </summary>
        public bool HasBeastCapability
        {
            get
            {
                return CurrentTreeItem != null && ((CurrentTreeItem.Current.Type.IsWindowsAgent() &&
                                                    Settings.MonitorSettings.HasBeastCapability) ||
                                                   CurrentTreeItem.Current.Type.IsGroupOnWindowsPath());
            }
        }

        /// <summary>
        /// True for a Windows agent whose settings report AMSI support, and for every group on the
        /// Windows path.
        /// </summary>
        public bool HasAmsiCapability
        {
            get
            {
                return CurrentTreeItem != null && ((CurrentTreeItem.Current.Type.IsWindowsAgent() &&
                                                    Settings.MonitorSettings.HasAmsiCapability) ||
                                                   CurrentTreeItem.Current.Type.IsGroupOnWindowsPath());
            }
        }

        /// <summary>
        /// Needs at least one selected Windows, Linux or Mac node other than the all-clients node,
        /// and no Linux or RSS client selected. For example, selecting only the all-clients root
        /// fails this test, so RefreshTask shows defaults instead of calling the service.
        /// </summary>
        protected override bool IsSelectionValid =>
            CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any(item =>
                item.Type != NetgroupType.NODE_TYPE_ALL_CLIENTS) && !IsLinuxOrRSSClientSelected;

        #region Status

        /// <summary>
        /// Starts as an empty string and is set after each successful load to report whether every
        /// node has applied its settings.
        /// </summary>
        public string StatusText
        {
            get { return GetValue<string>(string.Empty); }
            private set { SetValue(value); }
        }
        #endregion Status

        /// <summary>
        /// True when the current node can hold children and exactly one Windows, Linux or Mac node
        /// is selected. Two selected groups therefore give false.
        /// </summary>
        public bool IsDefaultMode => CurrentTreeItem != null && CurrentTreeItem.Current.Type.CanHaveChildren() &&
                                     CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1;

        /// <summary>
        /// The null-conditional compared with true makes this false when no tree item has been
        /// chosen yet.
        /// </summary>
        public bool IsLightAgent => _currentTreeItem?.Current.Type.IsLightAgent() == true;

        public IEnumerable<NetgroupType> SelectedNetgroupTypes
        {
            get { return GetValue(new[] {NetgroupType.NODE_TYPE_NONE}); }
            private set { SetValue(value); }
        }

        public bool IsRssNode => _currentTreeItem?.Current.Type.IsRssNode() == true;

        #endregion Properties

        #region UiProperties
        /// <summary>
        /// Recomputed from the plain list on every read, so it only updates the UI when it is
        /// raised by hand after the list changes.
        /// </summary>
        public bool IsExcludeItemSelected => _selectedExcludes.Any();
        #endregion UiProperties


        #region ALERT Property Visibility

        /// <summary>
        /// Each flag in this region is true only when a load result exists, the server marked that
        /// field as conflicting, and the base class shows conflicting items. A reset to defaults
        /// sets OldSettings to null, which hides them all. NotifyConflictFlagsChanged raises them
        /// together.
        /// </summary>
        public bool IsActionOnExploitConflictVisible =>
            OldSettings != null && OldSettings.ActionOnExploitConflict && IsConflictingItemsVisible;

        public bool IsActionOnInfectedArchiveConflictVisible =>
            OldSettings != null && OldSettings.ActionOnInfectedArchiveConflict && IsConflictingItemsVisible;

        public bool IsActionOnRansomwareConflictVisible =>
            OldSettings != null && OldSettings.ActionOnRansomwareConflict && IsConflictingItemsVisible;

        public bool IsActionOnVirusConflictVisible =>
            OldSettings != null && OldSettings.ActionOnVirusConflict && IsConflictingItemsVisible;

        public bool IsAmsiEnabledConflictVisible =>
            OldSettings != null && OldSettings.AmsiEnabledConflict && IsConflictingItemsVisible;

        public bool IsAmsiNotifyUserEnabledConflictVisible =>
            OldSettings != null && OldSettings.AmsiNotifyUserEnabledConflict && IsConflictingItemsVisible;

        public bool IsBeastActionConflictVisible =>
            OldSettings != null && OldSettings.BeastActionConflict && IsConflictingItemsVisible;

        public bool IsBeastAutoWhiteListEnabled_DateTimeConflictVisible =>
            OldSettings != null && OldSettings.BeastAutoWhiteListEnabled_DateTimeConflict && IsConflictingItemsVisible;

        public bool IsBeastAutoWhiteListEnabledConflictVisible =>
            OldSettings != null && OldSettings.BeastAutoWhiteListEnabledConflict && IsConflictingItemsVisible;

        public bool IsBeastEnabledConflictVisible =>
            OldSettings != null && OldSettings.BeastEnabledConflict && IsConflictingItemsVisible;

        public bool IsBehaviourBlockerActionConflictVisible =>
            OldSettings != null && OldSettings.BehaviourBlockerActionConflict && IsConflictingItemsVisible;

        public bool IsBehaviourBlockerEnabledConflictVisible =>
            OldSettings != null && OldSettings.BehaviourBlockerEnabledConflict && IsConflictingItemsVisible;

        public bool IsCheckNetworkAccessConflictVisible =>
            OldSettings != null && OldSettings.CheckNetworkAccessConflict && IsConflictingItemsVisible;

        public bool IsCheckSystemAreaOnMediaChangeConflictVisible =>
            OldSettings != null && OldSettings.CheckSystemAreaOnMediaChangeConflict && IsConflictingItemsVisible;

        public bool IsCheckSystemAreaOnStartConflictVisible =>
            OldSettings != null && OldSettings.CheckSystemAreaOnStartConflict && IsConflictingItemsVisible;

        public bool IsDeepRayEnabledConflictVisible =>
            OldSettings != null && OldSettings.DeepRayEnabledConflict && IsConflictingItemsVisible;

        public bool IsEnableAntiRansomwareConflictVisible =>
            OldSettings != null && OldSettings.EnableAntiRansomwareConflict && IsConflictingItemsVisible;

        public bool IsEnableExploitProtectionConflictVisible =>
            OldSettings != null && OldSettings.EnableExploitProtectionConflict && IsConflictingItemsVisible;

        public bool IsEngineTypeConflictVisible =>
            OldSettings != null && OldSettings.EngineTypeConflict && IsConflictingItemsVisible;

        public bool IsFileTypesConflictVisible =>
            OldSettings != null && OldSettings.FileTypesConflict && IsConflictingItemsVisible;

        public bool IsKeyboardGuardEnabledConflictVisible =>
            OldSettings != null && OldSettings.KeyboardGuardEnabledConflict && IsConflictingItemsVisible;

        public bool IsMonitorArchiveLimitConflictVisible =>
            OldSettings != null && OldSettings.MonitorArchiveLimitConflict && IsConflictingItemsVisible;

        public bool IsMonitorEnabledConflictVisible =>
            OldSettings != null && OldSettings.MonitorEnabledConflict && IsConflictingItemsVisible;

        public bool IsMonitorFileLimitConflictVisible =>
            OldSettings != null && OldSettings.MonitorFileLimitConflict && IsConflictingItemsVisible;

        public bool IsNotifyUserOnBeastDetectionConflictVisible =>
            OldSettings != null && OldSettings.NotifyUserOnBeastDetectionConflict && IsConflictingItemsVisible;

        public bool IsNotifyUserOnDeepRayDetectionConflictVisible =>
            OldSettings != null && OldSettings.NotifyUserOnDeepRayDetectionConflict && IsConflictingItemsVisible;

        public bool IsNotifyUserOnExploitConflictVisible =>
            OldSettings != null && OldSettings.NotifyUserOnExploitConflict && IsConflictingItemsVisible;

        public bool IsNotifyUserOnInfectionConflictVisible =>
            OldSettings != null && OldSettings.NotifyUserOnInfectionConflict && IsConflictingItemsVisible;

        public bool IsNotifyUserOnRansomwareConflictVisible =>
            OldSettings != null && OldSettings.NotifyUserOnRansomwareConflict && IsConflictingItemsVisible;

        public bool IsScanArchivesConflictVisible =>
            OldSettings != null && OldSettings.ScanArchivesConflict && IsConflictingItemsVisible;

        public bool IsScanDialerSpywareRiskwareConflictVisible =>
            OldSettings != null && OldSettings.ScanDialerSpywareRiskwareConflict && IsConflictingItemsVisible;

        public bool IsScanEMailArchivesConflictVisible =>
            OldSettings != null && OldSettings.ScanEMailArchivesConflict && IsConflictingItemsVisible;

        public bool IsScanModeConflictVisible =>
            OldSettings != null && OldSettings.ScanModeConflict && IsConflictingItemsVisible;

        public bool IsUseHeuristicConflictVisible =>
            OldSettings != null && OldSettings.UseHeuristicConflict && IsConflictingItemsVisible;
        #endregion ALERT Property Visibility

        #region Settings
        /// <summary>
        /// The body runs only when SetValue reports a change, so setting the same value twice does
        /// not edit the engine list again.
        /// </summary>
        public bool TreatAsCloseGap
        {
            get { return GetValue<bool>(); }
            set
            {
                if (SetValue(value))
                {
                    // The selected engine is moved to CommonCloud before CloseGap leaves the list,
                    // so the combobox never holds a value that is no longer among its entries.
                    if (TreatAsCloseGap && _engines.Contains(GuardParamEngineType.CloseGap))
                    {
                        if (Settings.Engines == GuardParamEngineType.CloseGap)
                        {
                            Settings.Engines = GuardParamEngineType.CommonCloud;
                        }

                        _engines.Remove(GuardParamEngineType.CloseGap);
                    }

                    // When the flag goes back to false, CloseGap is appended at the end of the
                    // list rather than at its earlier position.
                    if (!TreatAsCloseGap && !_engines.Contains(GuardParamEngineType.CloseGap))
                    {
                        _engines.Add(GuardParamEngineType.CloseGap);
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the same collection that TreatAsCloseGap edits, so the combobox sees removals
        /// and additions directly.
        /// </summary>
        public ObservableCollection<GuardParamEngineType> EngineEntries => _engines;

        /// <summary>
        /// The last load result. It stays untouched while the user edits, and its Settings is the
        /// baseline that SetChangeModuleMessage and the diff apply compare against. It is null when
        /// defaults are shown.
        /// </summary>
        public GetMonitorSettingsResult OldSettings
        {
            get { return GetValue<GetMonitorSettingsResult>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// The comparison is by reference, so assigning a new view model always raises the change,
        /// even when its values match the old one. Properties that read _monitorSettings directly
        /// are raised together with it.
        /// </summary>
        public MonitorSettingsViewModel Settings
        {
            get => _monitorSettings;
            set
            {
                if (!ReferenceEquals(value, _monitorSettings))
                {
                    _monitorSettings = value;
                    // The name is given as a string because that property is not declared in this
                    // class.
                    NotifyPropertyChanged(nameof(Settings),
                        nameof(SelectedActionOnVirus),
                        nameof(SelectedArchiveActionOnVirus),
                        "IsBeastNotLogOnly",
                        nameof(HasBeastCapability),
                        nameof(HasBehaviorMonitorCapability),
                        nameof(HasAmsiCapability));
                }
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so CancelSettings clearing it also empties
        /// _selectedExcludes.
        /// </summary>
        public IList<ExcludeItemViewModel> SelectedExcludes => _selectedExcludes;

        public ObservableCollectionEx<TenantItem> Tenants => _tenants;
        #endregion Setings

        #region Ctor

        /// <summary>
        /// Builds a new MonitorView for the base class. The commands and combobox entries are
        /// created before View.DataContext is set, so the first binding pass finds them ready.
        /// </summary>
        [ImportingConstructor]
        public MonitorViewModel(IMessenger messenger, IViewSaveProxy saveProxy, IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService,
            IModuleContextService moduleService, IAdminSettings settings) : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService,
            moduleService, settings, uiSync, new Views.MonitorView())
        {
            // A null ScanArchives counts as enabled for opening the archive limit dialog. Before
            // the first load there are no Settings, and the button bound to it stays disabled.
            CompressedSettingsCommand = new DelegateCommand(CompressedSettings, o => Settings?.ScanArchives.GetValueOrDefault(true) == true);
            // Only Mac selections can open the maximum file size dialog.
            FilesMaxSizeSettingsCommand = new DelegateCommand(FileMaxSizeSettings, o => IsMacClientSelected);
            // Editing needs exactly one selected exclusion, because EditExclude reads
            // SelectedExcludes.First(). When a group is not selected, every selected item must
            // also be defined on the selected netgroup.
            EditExcludeCommand = new DelegateCommand(EditExclude, o => SelectedExcludes.Count == 1 &&
                                                                       (IsGroupSelected ||
                                                                        SelectedExcludes.All(item => item.ExcludeItem.IsDefinedForSelectedNetgroupID)));
            // The apply and reject commands depend on write mode from the base class. Agent and
            // non-agent nodes are given different apply-wide commands.
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            // Only agents can push settings to their group, which ApplyTask turns into the
            // client's siblings.
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup,
                o => IsWriteMode && CurrentTreeItem.Current.Type.IsAgent());
            ApplyAllCommand = new DelegateCommand(OnApplyAll,
                o => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());
            RejectCommand = new DelegateCommand(CancelSettings, o => IsWriteMode);
            // Deleting uses the same ownership rule as editing but accepts any number of selected
            // items, as long as at least one is selected.
            DeleteExcludeCommand = new DelegateCommand(DeleteExclude, 
                o => _selectedExcludes.Any() && (IsGroupSelected || SelectedExcludes.All(item => item.ExcludeItem.IsDefinedForSelectedNetgroupID)));
            CheckDisabledMonitorCheckCommand = new DelegateCommand(CheckDisabledMonitorCheck);
            EditBBWhitelistCommand = new DelegateCommand(OnEditBBWhitelistCommand);
            EditBeastWhitelistCommand = new DelegateCommand(OnEditBeastWhitelistCommand);
            EditExploitWhitelistCommand = new DelegateCommand(OnEditExploitWhitelist);
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            EditAntiRansomwareWhitelistCommand = new DelegateCommand(OnEditAntiRansomwareWhitelist);
            AddExcludeCommand = new DelegateCommand(OnAddExclude);
            ImportCommand = new DelegateCommand(Import);
            // Export is possible only when some exclusion is neither deleted nor inherited, which
            // is the same filter that Export applies.
            ExportCommand = new DelegateCommand(Export,
                o => Settings.MonitorExcludes.Any(item =>
                    !item.ExcludeItem.Deleted && item.ExcludeItem.IsDefinedForSelectedNetgroupID));
            // Keyboard guard cannot be checked on Linux or RSS selections.
            CheckKeyboardGuardOptionCommand = new DelegateCommand(OnCheckKeyboardGuardOption, o => !IsLinuxOrRSSClientSelected);

            // Must run before the DataContext is set, because the combobox getters dereference
            // _comboboxEntries.
            PopulateComboboxEntries();

            // Assigned last, so bindings start evaluating only once every command and list exists.
            View.DataContext = this;
        }

        /// <summary>
        /// The constructor argument is passed through as it stands; its meaning lies inside
        /// ComboboxEntrys.
        /// </summary>
        private void PopulateComboboxEntries()
        {
            _comboboxEntries = new ComboboxEntrys(false);
        }

        /// <summary>
        /// Admins who are not master admins get no Save button, so for them the dialog can only be
        /// closed. Unlike the exploit, behaviour and beast whitelists, the save is scoped by the
        /// current node's name rather than a fixed name.
        /// </summary>
        private void OnEditAntiRansomwareWhitelist(object obj)
        {
            DialogButton[] buttons = (_adminSettings.IsMasterAdmin)
                ? new[] {DialogButton.None, DialogButton.Save, DialogButton.Cancel}
                : new[] {DialogButton.None, DialogButton.Cancel};
            _uiVisualizer.ShowDialogModel<IAntiRansomwareWhitelistDialogViewModel>(this,
                new DialogOptions
                {
                    Buttons = buttons,
                    AllowResize = true,
                    Title = ResHelper<Resources.Res>.Get("MonitorView.TitleAntiRansomware"),
                    Init = o => (o as AntiRansomwareWhitelistDialogViewModel)?.Init(_tenantServerMapping, _tenants.ToArray(), _currentTreeItem),
                    Click = (o, b) =>
                    {
                        // On commit, busy is shown until the dialog's save calls back the lambda
                        // that clears it.
                        if (b.IsCommit())
                        {
                            IsBusy = true;
                            (o as AntiRansomwareWhitelistDialogViewModel)?.Save(() => IsBusy = false, _currentTreeItem.Current.Name, NetgroupType.NODE_TYPE_ALL_WINDOWS_CLIENTS);
                        }

                        // Returning true closes the dialog on every button, whether the save was
                        // started or not.
                        return true;
                    }
                });
        }

        /// <summary>
        /// Same button rule as the ransomware whitelist. The save passes a fixed node name instead
        /// of the current node's name.
        /// </summary>
        private void OnEditExploitWhitelist(object obj)
        {
            DialogButton[] buttons = (_adminSettings.IsMasterAdmin)
                ? new[] {DialogButton.None, DialogButton.Save, DialogButton.Cancel}
                : new[] {DialogButton.None, DialogButton.Cancel};
            _uiVisualizer.ShowDialogModel<IExploitProtectionWhitelistDialogViewModel>(this,
                new DialogOptions
                {
                    Buttons = buttons,
                    AllowResize = true,
                    Title = ResHelper<Resources.Res>.Get("BBWhitelistDialog.TitleExploit"),
                    Init = o => (o as ExploitProtectionWhitelistDialogViewModel)?.Init(_tenantServerMapping, _tenants.ToArray(), _currentTreeItem),
                    Click = (o, b) =>
                    {
                        if (b.IsCommit())
                        {
                            // Busy stays set until the dialog's Save invokes the callback.
                            IsBusy = true;
                            (o as ExploitProtectionWhitelistDialogViewModel)?.Save(() => IsBusy = false,
                                "TreeNodeAllMms", NetgroupType.NODE_TYPE_ALL_WINDOWS_CLIENTS);
                        }

                        return true;
                    }
                });
        }

        #endregion Ctor

        #region Command Handlers
        #region Bases
        /// <summary>
        /// A null event is ignored. For example, selected clients (tenant 1, srvA), (tenant 1,
        /// srvA), (tenant 2, srvA) and (none, srvB) reduce to three distinct pairs and group into
        /// [1, 2] for srvA and [none] for srvB.
        /// </summary>
        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            if (e == null) return;
            // Stored before the caches are cleared and the lists are raised, because the lazy
            // getters rebuild from this item's node type.
            _currentTreeItem = e.Param;
            // One entry per tenant and server, as the web page builds it for its exclusions dialog.
            _tenantServerMapping = e.Param.SelectedClientTreeItems
                .Distinct((a, b) => a.TenantId == b.TenantId && a.ServerName == b.ServerName)
                .GroupBy(item => item.ServerName)
                .Select(item => new CollectionItemPair<long?, string>(item.Select(client => client.TenantId).ToList(), item.Key))
                .ToList();
            // The action entries carry the node type they were built for, so they are rebuilt for
            // the new selection.
            _actionEntriesWithNodeTypeProperty.Clear();
            // Emptying both caches makes the next read of each list property rebuild it for the
            // new node.
            _archiveActionEntriesWithNodeTypeProperty.Clear();

            // The base class handles the rest of the selection before the dependent properties are
            // raised below.
            base.ApplyClientTreeSelection(e);
            // Raising the list properties makes the bindings read them again, which triggers the
            // lazy rebuild.
            NotifyPropertyChanged(nameof(ActionEntriesWithNodeTypeProperty), nameof(ArchiveActionEntriesWithNodeTypeProperty),
                nameof(IsDefaultMode), nameof(IsLightAgent), nameof(IsRssNode), nameof(IsEngineSelectionEnabled), nameof(IsSelectEngineVisible));
        }

        /// <summary>
        /// Sets the message shown when the user leaves the module with unsaved monitor changes.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            // Cleared first, so a state without changes never keeps a message from an earlier
            // call.
            _moduleService.ChangeModuleMessage = string.Empty;
            // A null diff means no field differs from the loaded baseline. In read mode, or with
            // defaults shown, no message is set.
            if (OldSettings != null && IsWriteMode && ObjectComparer.CreateDiff(OldSettings.Settings, Settings.MonitorSettings) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<Resources.Res>.Get("MonitorView.MsgTextSaveMonitorSettings");
            }
        }
        #endregion Bases

        private void OnCheckKeyboardGuardOption(object obj)
        {
            // Keyboard guard needs the full tray icon, and a null KeyboardGuardEnabled counts as
            // on. Yes switches the tray icon to Ever; any other answer turns keyboard guard off.
            if (Settings.TrayIconMode != TrayIconModeType.Ever && Settings.KeyboardGuardEnabled != false)
            {
                _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.msgTrayIcon"),
                    CustomDialogIcons.Question, r =>
                    {
                        if (r == CustomDialogResults.Yes)
                        {
                            Settings.TrayIconMode = TrayIconModeType.Ever;
                        }
                        else
                        {
                            Settings.KeyboardGuardEnabled = false;
                        }
                    });

            }
        }

        /// <summary>
        /// Raises the properties that read OldSettings, Settings or ConflictingItems, which a load
        /// and a reset both change.
        /// </summary>
        private void NotifyConflictFlagsChanged()
        {
            NotifyPropertyChanged("IsSettingsEnabled",
                nameof(IsActionOnExploitConflictVisible),
                nameof(IsActionOnInfectedArchiveConflictVisible),
                nameof(IsActionOnRansomwareConflictVisible),
                nameof(IsActionOnVirusConflictVisible),
                nameof(IsAmsiEnabledConflictVisible),
                nameof(IsAmsiNotifyUserEnabledConflictVisible),
                nameof(IsBeastActionConflictVisible),
                nameof(IsBeastAutoWhiteListEnabled_DateTimeConflictVisible),
                nameof(IsBeastAutoWhiteListEnabledConflictVisible),
                nameof(IsBeastEnabledConflictVisible),
                nameof(IsBehaviourBlockerActionConflictVisible),
                nameof(IsBehaviourBlockerEnabledConflictVisible),
                nameof(IsCheckNetworkAccessConflictVisible),
                nameof(IsCheckSystemAreaOnMediaChangeConflictVisible),
                nameof(IsCheckSystemAreaOnStartConflictVisible),
                nameof(IsDeepRayEnabledConflictVisible),
                nameof(IsEnableAntiRansomwareConflictVisible),
                nameof(IsEnableExploitProtectionConflictVisible),
                nameof(IsEngineTypeConflictVisible),
                nameof(IsFileTypesConflictVisible),
                nameof(IsKeyboardGuardEnabledConflictVisible),
                nameof(IsMonitorArchiveLimitConflictVisible),
                nameof(IsMonitorEnabledConflictVisible),
                nameof(IsMonitorFileLimitConflictVisible),
                nameof(IsNotifyUserOnBeastDetectionConflictVisible),
                nameof(IsNotifyUserOnExploitConflictVisible),
                nameof(IsNotifyUserOnInfectionConflictVisible),
                nameof(IsNotifyUserOnRansomwareConflictVisible),
                nameof(IsScanArchivesConflictVisible),
                nameof(IsScanDialerSpywareRiskwareConflictVisible),
                nameof(IsScanEMailArchivesConflictVisible),
                nameof(IsScanModeConflictVisible),
                nameof(IsUseHeuristicConflictVisible),
                nameof(IsNotifyUserOnDeepRayDetectionConflictVisible)
            );
        }

        /// <summary>
        /// Runs lazily as an iterator: nothing happens until it is enumerated, and the steps after
        /// the yielded task run only when enumeration resumes. A valid selection loads from the
        /// service, and any other selection shows defaults adjusted for the node type.
        /// </summary>
        protected override IEnumerable<System.Threading.Tasks.Task> RefreshTask()
        {
            // An invalid selection, such as only the all-clients node or any Linux or RSS client,
            // takes the defaults branch instead of the service call.
            if (IsSelectionValid)
            {
                // Tenants are refreshed before the call, so dialogs opened during the load already
                // see this selection's tenants.
                _tenants.ReplaceRange(CurrentTreeItem.ReadTenants());
                // All selected nodes are sent, and the current node, resolved against the
                // all-Windows-clients node, is the one whose values are returned.
                yield return _adminService.InvokeAsync<GetSettingsParam, GetMonitorSettingsResult>(s => s.BeginGetMonitorSettings, s => s.EndGetMonitorSettings,
                    new GetSettingsParam
                    {
                        AllItems = CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam(),
                        SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.NODE_TYPE_ALL_WINDOWS_CLIENTS).IDParam
                    },
                    r =>
                    {
                        if (r != null)
                        {
                            // The overrides are applied before the result is stored, so
                            // OldSettings and the editable Settings start from the same adjusted
                            // values and the overrides alone never appear as a change.
                            r.Settings = OverwriteUnsupportedMonitorSettings(CurrentTreeItem.Current.Type,
                                r.Settings);
                            OldSettings = r;
                            // Going through the Settings setter raises the action selections and
                            // capability flags for the new values.
                            Settings =
                                new MonitorSettingsViewModel(new MonitorSettings(r.Settings));
                            _appCtrlEnabled = r.AppCtrlEnabled;
                            StatusText = r.SettingsApplied
                                ? ResHelper<Res>.Get("Common.MsgSettingsAllApply")
                                : ResHelper<Res>.Get("Common.MsgSettingsNotAllApply");
                            // Set after Settings so that its setter works on the new values.
                            TreatAsCloseGap = r.ContainsCloseGapClient;
                            // Repeats the engine swap for the case where TreatAsCloseGap was
                            // already true, when its setter reports no change and skips the swap.
                            if (TreatAsCloseGap && Settings.Engines == GuardParamEngineType.CloseGap)
                                Settings.Engines = GuardParamEngineType.CommonCloud;
                            // Each conflict entry is given the alias of its server before it is
                            // shown, and the entries are changed in place.
                            ConflictingItems.ReplaceRange(r.ConflictingClients.Select(diff =>
                            {
                                diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                return diff;
                            }));
                            NotifyConflictFlagsChanged();
                        }
                    });
            }
            else
            {
                // Runs through the UI sync context because it assigns bound properties directly.
                yield return _uiSync.Execute(() =>
                {
                    // Setting OldSettings to null hides every conflict flag and makes
                    // SetChangeModuleMessage report no unsaved changes.
                    OldSettings = null;
                    MonitorSettings defaultSettings = MonitorSettings.GetDefault();
                    defaultSettings = OverwriteUnsupportedMonitorSettings(CurrentTreeItem.Current.Type, defaultSettings);
                    Settings = new MonitorSettingsViewModel(defaultSettings);
                    ConflictingItems.Clear();
                    NotifyConflictFlagsChanged();
                });
            }
            // Runs in both branches once enumeration resumes, so a reload always drops the
            // exclusion grid selection.
            _selectedExcludes.Clear();
            NotifyPropertyChanged(nameof(IsExcludeItemSelected));
        }

        /// <summary>
        /// Turns off what the node type cannot run, changing the given settings and returning the
        /// same instance. For example, a Mac client gets DeepRay off, an RSS container gets no
        /// engines, and a Linux client or RSS element gets both. Windows, Lima and any other type
        /// keep their values.
        /// </summary>
        private MonitorSettings OverwriteUnsupportedMonitorSettings(NetgroupType currentType,
            MonitorSettings settings)
        {
            switch (currentType)
            {
                // Mac nodes keep their engine choice, and only DeepRay is turned off.
                case NetgroupType.NODE_TYPE_GROUP_ON_MAC:
                case NetgroupType.NODE_TYPE_MAC_CLIENT:
                    settings.DeepRayEnabled = false;
                    break;
                // An RSS container keeps its DeepRay value, and only the engine is cleared.
                case NetgroupType.NODE_TYPE_RSS_CONTAINER:
                    settings.Engines = GuardParamEngineType.Nothing;
                    break;
                // These node types lose both DeepRay and the engine choice.
                case NetgroupType.NODE_TYPE_RSS_CONTAINER_ELEMENT:
                case NetgroupType.NODE_TYPE_LINUX_CLIENT:
                case NetgroupType.NODE_TYPE_GROUP_ON_LINUX:
                    settings.DeepRayEnabled = false;
                    settings.Engines = GuardParamEngineType.Nothing;
                    break;
                // Windows and Lima types are listed explicitly but leave every value as it is.
                case NetgroupType.NODE_TYPE_WINDOWS_CLIENT:
                case NetgroupType.NODE_TYPE_GROUP_ON_WINDOWS:
                    break;
                case NetgroupType.NODE_TYPE_GROUP_ON_LIMA:
                case NetgroupType.NODE_TYPE_LIMA_CLIENT:
                    break;
            }
            return settings;
        }

        /// <summary>
        /// Checks the UNC warning first, then sends either the full settings or only their diff to
        /// the target nodes, and reloads after a send. When a diff is empty, nothing is sent and
        /// nothing is reloaded.
        /// </summary>
        protected override IEnumerable<System.Threading.Tasks.Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            bool abort = false;
            // The warning can be turned off for good through the dialog's save option.
            if (!_adminSettings.HideUNCNetworkWarningMonitor)
            {
                // A definition that starts with a backslash is taken as a network path.
                if (Settings.MonitorExcludes.Find(e => e.Definition.StartsWithI("\\")) != null)
                {
                    // A null ScanNetworkAccess counts as off here, so the warning also appears
                    // when the value is unset.
                    if (!Settings.ScanNetworkAccess.GetValueOrDefault())
                    {
                        _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this, new DialogOptions
                        {
                            Title = ResHelper<Res>.Get("YesNoSaveDialog.TitleConfirm"),
                            Buttons = new[] { DialogButton.Yes, DialogButton.No },
                            IsModal = true,
                            Init = o => (o as IYesNoSaveDialogViewModel)?.Init(
                                ResHelper<Res>.Get("Common.UNCNetworkAccessWarning"), "", "", ""),
                            Click = (o, b) =>
                            {
                                // The save choice is stored whatever button is pressed, so it also
                                // takes effect when the apply is then aborted.
                                if (((YesNoSaveDialogViewModel)o).SaveSelection)
                                {
                                    _adminSettings.HideUNCNetworkWarningMonitor = true;
                                }

                                // Only No stops the apply, and Yes goes on with it.
                                if (b == DialogButton.No)
                                {
                                    abort = true;
                                }

                                return true;
                            }
                        });
                    }
                }
            }

            // Set by the modal dialog's Click above. When it is set, nothing is sent and no reload
            // follows.
            if (abort)
            {
                yield break;
            }

            // Both branches decide between sending everything and sending only what changed.
            MonitorSettings payload;
            // A full apply sends every setting, after taking out the exclusions marked deleted,
            // since a full list has no use for deletion marks.
            if (applyType != ApplyType.ApplyDiff)
            {
                payload = Settings.MonitorSettings;
                payload.MonitorExcludes.RemoveRange(payload.MonitorExcludes.Where(e => e.Deleted).ToList());
            }
            else
            {
                // The diff holds only fields that differ from the loaded baseline, and it is null
                // when nothing differs.
                payload = ObjectComparer.CreateDiff(OldSettings.Settings, Settings.MonitorSettings);
                // Exclusions that were neither added nor deleted are taken out, so the diff
                // carries only exclusion changes. For example, with A loaded, B added and C
                // deleted, only B and C remain.
                payload?.MonitorExcludes?.RemoveAll(e => e.Deleted == false && e.Added == false);
            }

            // A null diff leaves nothing to send, so the method ends without a service call.
            if (payload != null)
            {
                // Explicit ids take priority. Otherwise ApplyClientForGroup targets the client's
                // siblings, and every other type targets the selected nodes. GroupNetgroupId is
                // the current node's id only when no ids, or an empty set, were passed, and -1
                // otherwise. Every type except the diff apply is flagged as applying for a group.
                yield return _adminService.InvokeAsync(service => service.BeginApplyMonitorSettings, service => service.EndApplyMonitorSettings, new ApplySettingsByIDParam<MonitorSettingsWithAuditing>
                {
                    NetgroupIDs = netgroupIDs ?? (applyType == ApplyType.ApplyClientForGroup ? CurrentTreeItem.ClientSiblings.ToIDsParam() : CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam()),
                    PayLoad = new MonitorSettingsWithAuditing
                    {
                        MonitorSettings = payload,
                        CurrentNode = _currentTreeItem.Current.Name,
                        CurrentNodeType = _currentTreeItem.Current.Type,
                        GroupNetgroupId = (netgroupIDs?.Count() ?? 0) == 0 ? CurrentTreeItem.Current.ID : -1
                    },
                    ApplyForGroup = applyType != ApplyType.ApplyDiff
                });
                // Reloads after the send, so OldSettings becomes the new baseline and the later
                // diffs start from it.
                yield return _adminService.InvokeAsync(RefreshTask(), () => { });
            }
        }

        /// <summary>
        /// Opens the shared limit dialog seeded with the archive limit and writes back the dialog's
        /// value on commit.
        /// </summary>
        private void CompressedSettings(object obj)
        {
            _uiVisualizer.ShowDialogModel<IMonitorComprOptionDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Resources.Res>.Get("MonitorComprOptionDialog.lblDlgTitel"),
                Init = o =>
                {
                    // The seed is set only when the dialog is of the concrete type, so any other
                    // model starts without it.
                    if (o is MonitorComprOptionDialogViewModel dialog)
                    {
                        dialog.Limit = Settings.ArchiveLimit;
                    }
                },
                Click = (o, b) =>
                {
                    MonitorComprOptionDialogViewModel dialog = o as MonitorComprOptionDialogViewModel;
                    if (b.IsCommit())
                    {
                        // If the dialog is not the expected type, the limit is set to null on
                        // commit.
                        Settings.ArchiveLimit = dialog?.Limit;
                    }

                    return true;
                }
            });
        }

        /// <summary>
        /// Uses the same dialog type and title as the archive limit, but reads and writes the file
        /// limit instead.
        /// </summary>
        private void FileMaxSizeSettings(object obj)
        {
            _uiVisualizer.ShowDialogModel<IMonitorComprOptionDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Resources.Res>.Get("MonitorComprOptionDialog.lblDlgTitel"),
                Init = o =>
                {
                    if (o is MonitorComprOptionDialogViewModel dialog)
                    {
                        dialog.Limit = Settings.FileLimit;
                    }
                },
                Click = (o, b) =>
                {
                    MonitorComprOptionDialogViewModel dialog = o as MonitorComprOptionDialogViewModel;
                    if (b.IsCommit())
                    {
                        Settings.FileLimit = dialog?.Limit;
                    }

                    return true;
                }
            });
        }


        /// <summary>
        /// Called with the grid's selection event. Arguments of any other type leave the list as it
        /// was, but the commands are still re-evaluated.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            // ReplaceRange swaps the whole selection in one step, so the list never mixes items
            // from two selections.
            if (obj is MapSelectorEventArgs args)
            {
                _selectedExcludes.ReplaceRange(args.SelectedItems.Cast<ExcludeItemViewModel>());
            }

            // The plain list does not announce changes, so the commands whose state depends on it
            // are re-evaluated here.
            DeleteExcludeCommand.RaiseCanExecuteChanged();
            EditExcludeCommand.RaiseCanExecuteChanged();

            NotifyPropertyChanged(nameof(IsExcludeItemSelected));
        }

        /// <summary>
        /// Offers four exclusion types. An invalid entry returns false, which keeps the dialog open
        /// so the user can correct it.
        /// </summary>
        private void OnAddExclude(object obj)
        {
            _uiVisualizer.ShowDialogModel<IExcludesEntryDialogViewModel>(this,
                new DialogOptions
                {
                    AllowResize = true,
                    Title = ResHelper<Resources.Res>.Get("ExcludesEntryDialog.TitleNew"),
                    Init = o => (o as IExcludesEntryDialogViewModel)?.Init(CurrentTreeItem.SelectedWindowsClients,
                                                                          CurrentTreeItem.ReadTenants(),
                                                                          ExcludeType.TYPE_ON_ACCESS_SCANNING | ExcludeType.TYPE_DIRECT_SCANNING |
                                                                          ExcludeType.TYPE_BEHAVIOUR_BLOCKER | ExcludeType.TYPE_WHITELIST,
                                                                          null),
                    Click = (o, b) =>
                    {
                        // Non-commit buttons fall through to the final return, which closes the
                        // dialog without changes.
                        if (b.IsCommit())
                        {
                            if (o is ExcludesEntryDialogViewModel v && v.IsValid())
                            {
                                // Every exclusion, including deleted ones, is compared, using
                                // ExcludeItem's own equality.
                                IList<ExcludeItem> backup =  Settings.MonitorExcludes.Select(item => item.ExcludeItem).ToList();
                                // Marked as added and defined on the selected netgroup, so it can
                                // be edited, deleted and exported, and it stays in a diff apply.
                                ExcludeItem excludeItem = new ExcludeItem { Definition = v.DefName, Type = v.ExcludeType, Added = true, IsDefinedForSelectedNetgroupID = true  };
                                // An entry equal to an existing one is not added, but the dialog
                                // still closes as if it had been.
                                if (!backup.Contains(excludeItem))
                                {
                                    Settings.MonitorExcludes.Add(new ExcludeItemViewModel(excludeItem));
                                }

                                ExportCommand.RaiseCanExecuteChanged();
                            }
                            else
                            {
                                // Returning false keeps the dialog open on invalid input.
                                return false;
                            }
                        }

                        return true;
                    }
                });
        }

        /// <summary>
        /// Replaces the single selected exclusion. The original is marked deleted and the new entry
        /// goes just after it, so for example editing the item at index 3 inserts the new one at
        /// index 4.
        /// </summary>
        private void EditExclude(object obj)
        {
            _uiVisualizer.ShowDialogModel<IExcludesEntryDialogViewModel>(this,
                new DialogOptions
                {
                    AllowResize = true,
                    Title = ResHelper<Resources.Res>.Get("ExcludesEntryDialog.TitleEdit"),
                    Init = o => { (o as IExcludesEntryDialogViewModel)
                        ?.Init(CurrentTreeItem.SelectedWindowsClients, 
                        CurrentTreeItem.ReadTenants(), 
                        ExcludeType.TYPE_ON_ACCESS_SCANNING | ExcludeType.TYPE_DIRECT_SCANNING |
                        ExcludeType.TYPE_BEHAVIOUR_BLOCKER | ExcludeType.TYPE_WHITELIST, SelectedExcludes.First().ExcludeItem);},
                    Click = (o, b) =>
                    {
                        if (b.IsCommit())
                        {

                            // Invalid input keeps the dialog open, and nothing is marked deleted.
                            if (o is ExcludesEntryDialogViewModel v && v.IsValid())
                            {
                                // The original is marked first. If the new entry equals an
                                // existing one, only this deletion takes effect.
                                SelectedExcludes.First().Deleted = true;
                                IList<ExcludeItem> backup =  Settings.MonitorExcludes.Select(item => item.ExcludeItem).ToList();
                                ExcludeItem excludeItem = new ExcludeItem { Definition = v.DefName, Type = v.ExcludeType, Added = true, IsDefinedForSelectedNetgroupID = true };
                                if (!backup.Contains(excludeItem))
                                {
                                    // The index is looked up after the deleted flag is set, so the
                                    // replacement lands right next to the original in the list.
                                    Settings.MonitorExcludes.Insert(Settings.MonitorExcludes.IndexOf(SelectedExcludes.First()) + 1,
                                        new ExcludeItemViewModel(excludeItem));
                                }

                                ExportCommand.RaiseCanExecuteChanged();
                            }
                            else
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                });
        }

        /// <summary>
        /// Hands the import to the dialog helper, which fills excludes, and adds only the entries
        /// that are not already present among the non-deleted items.
        /// </summary>
        private void Import(object obj)
        {
            List<ExcludeItem> excludes = new List<ExcludeItem>();
            // Deleted items are left out, so an entry that was deleted can be imported again.
            List<ExcludeItem> currentExcludeItems = Settings.MonitorExcludes.Select(item => item.ExcludeItem).Where(item => !item.Deleted).ToList();
            if (ExcludesEntryDialogViewModel.ImportExcludesEntry(_uiVisualizer, this, excludes, currentExcludeItems,
                new List<ExcludeType> { ExcludeType.TYPE_ON_ACCESS_SCANNING, ExcludeType.TYPE_DIRECT_SCANNING, ExcludeType.TYPE_BEHAVIOUR_BLOCKER, ExcludeType.TYPE_WHITELIST }))
            {
                // Busy is shown only around the loop, not while the import dialog is open.
                IsBusy = true;
                foreach (ExcludeItem item in excludes)
                {
                    // Uses ExcludeItem's equality, so an entry equal to one that is still present
                    // is skipped.
                    if (!currentExcludeItems.Contains(item))
                    {
                        Settings.MonitorExcludes.Add(new ExcludeItemViewModel(item));
                    }
                }
                IsBusy = false;
            }

            // Re-evaluated even when the import is cancelled or adds nothing.
            ExportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Exports the non-deleted exclusions defined on the selected netgroup, the same filter as
        /// ExportCommand's CanExecute.
        /// </summary>
        private void Export(object obj)
        {
            List<ExcludeItem> excludes = Settings.MonitorExcludes.Select(item => item.ExcludeItem).Where(item => !item.Deleted && item.IsDefinedForSelectedNetgroupID).ToList();
            // An empty list opens no dialog.
            if (excludes.Count > 0)
            {
                ExcludesEntryDialogViewModel.ExportExcludesEntry(_uiVisualizer, this, excludes);
            }

        }

        /// <summary>
        /// Discards edits by reloading through RefreshTask. The cleanup in the callback clears the
        /// busy state, the change message and the selection.
        /// </summary>
        private void CancelSettings(object obj)
        {
            IsBusy = true;
            // RefreshTask is only an iterator, so it is passed to InvokeAsync to run; calling it
            // on its own would do nothing.
            _adminService.InvokeAsync(RefreshTask(), () =>
            {
                IsBusy = false;
                _moduleService.ChangeModuleMessage = string.Empty;
                SelectedExcludes.Clear();
                DeleteExcludeCommand.RaiseCanExecuteChanged();
                EditExcludeCommand.RaiseCanExecuteChanged();
                ExportCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Marks every selected exclusion deleted. Those also marked Added were never stored, so
        /// they are removed outright, while loaded ones stay flagged so the diff can carry the
        /// deletion. For example, with loaded A and new B selected, A is flagged and B is removed.
        /// </summary>
        private void DeleteExclude(object obj)
        {
            // Loaded items stay in the list with the deleted flag, which the full apply and the
            // diff apply both handle.
            foreach (ExcludeItemViewModel excludeItem in SelectedExcludes)
            {
                excludeItem.Deleted = true;
            }
            // Only items that are both deleted and added are removed, which are those created
            // since the last load.
            Settings.MonitorExcludes.RemoveRange(Settings.MonitorExcludes.Where(item => item.Deleted && item.Added).ToList());

            ExportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called when the monitor check changes. It refreshes engine selection, and it warns when
        /// application control relies on the monitor that was just turned off.
        /// </summary>
        private void CheckDisabledMonitorCheck(object obj)
        {
            // Raised before the null check, so the engine combobox updates even before any
            // settings exist.
            NotifyPropertyChanged(nameof(IsEngineSelectionEnabled));

            if (Settings?.MonitorSettings == null)
            {
                return;
            }

            // Only a load result that reports application control as on can raise the warning.
            if (_appCtrlEnabled)
            {
                // Only an explicit false warns, and a null Enabled does not.
                if (Settings.MonitorSettings.Enabled == false)
                {
                    _uiVisualizer.ShowWarning(ResHelper<Resources.Res>.Get("MonitorView.MsgMonitorUsedForAppCtrl"));
                }
            }
        }

        /// <summary>
        /// Master admins get a Save button; other admins can only view and cancel. A commit sets
        /// busy until the dialog's save calls back, and the dialog then closes.
        /// </summary>
        private void OnEditBBWhitelistCommand(object obj)
        {
            DialogButton[] buttons = (_adminSettings.IsMasterAdmin) ? new[] { DialogButton.None, DialogButton.Save, DialogButton.Cancel } : new[] { DialogButton.None, DialogButton.Cancel };
            _uiVisualizer.ShowDialogModel<IBBWhitelistDialogViewModel>(this,
                new DialogOptions
                {
                    Buttons = buttons,
                    AllowResize = true,
                    Title = ResHelper<Resources.Res>.Get("BBWhitelistDialog.Title"),
                    Init =
                        o => (o as BBWhitelistDialogViewModel)?.Init(_tenantServerMapping, _tenants.ToArray(), _currentTreeItem),
                    Click = (o, b) =>
                    {
                        if (b.IsCommit())
                        {
                            IsBusy = true;
                            (o as BBWhitelistDialogViewModel)?.Save(() => IsBusy = false,
                                "TreeNodeAllMms", NetgroupType.NODE_TYPE_ALL_WINDOWS_CLIENTS);
                        }

                        return true;
                    }
                });
        }

        /// <summary>
        /// Follows the same button, busy and close rules as the behaviour blocker whitelist, using
        /// the beast dialog type.
        /// </summary>
        private void OnEditBeastWhitelistCommand(object obj)
        {
            DialogButton[] buttons = (_adminSettings.IsMasterAdmin) ? new[] { DialogButton.None, DialogButton.Save, DialogButton.Cancel } : new[] { DialogButton.None, DialogButton.Cancel };
            _uiVisualizer.ShowDialogModel<IBeastWhitelistDialogViewModel>(this,
                new DialogOptions
                {
                    Buttons = buttons,
                    AllowResize = true,
                    Title = ResHelper<Resources.Res>.Get("BeastWhitelistDialog.Title"),
                    Init =
                        o => (o as BeastWhitelistDialogViewModel)?.Init(_tenantServerMapping, _tenants.ToArray(), _currentTreeItem),
                    Click = (o, b) =>
                    {
                        if (b.IsCommit())
                        {
                            IsBusy = true;
                            (o as BeastWhitelistDialogViewModel)?.Save(() => IsBusy = false,
                                "TreeNodeAllMms", NetgroupType.NODE_TYPE_ALL_WINDOWS_CLIENTS);
                        }

                        return true;
                    }
                });
        }
        #endregion Command Handlers

        #region Comboboxes

        /// <summary>
        /// The plain action list without node tags. The tagged lists below are what the current
        /// node's comboboxes use.
        /// </summary>
        public ObservableCollection<GuardParamActionType> ActionEntries
        {
            get { return _comboboxEntries.Action; }
        }

        public ActionEntryWithNodeType SelectedActionOnVirus
        {
            get
            {
                // Matches on both the action and the current node type. For a light agent whose
                // action has no entry, such as Quarantine, which is filtered out for them,
                // Block is shown without being written back.
                ActionEntryWithNodeType selectedEntry = _actionEntriesWithNodeTypeProperty.FirstOrDefault(n => n.ActionEntry == _monitorSettings.ActionOnVirus && n.ClientNodeType == _currentTreeItem.Current.Type);
                if (selectedEntry == null && IsLightAgent)
                {
                    selectedEntry = _actionEntriesWithNodeTypeProperty.FirstOrDefault(n => n.ActionEntry == GuardParamActionType.Block);
                }

                return selectedEntry;
            }
            // Writes only the action part. A null entry clears the setting, and the node tag is
            // not stored.
            set { _monitorSettings.ActionOnVirus = value?.ActionEntry; }
        }

        /// <summary>
        /// Builds the virus action list for the current node type. Light agents drop Quarantine, so
        /// for example a list of Block, Quarantine and Delete becomes Block and Delete.
        /// </summary>
        private void PopulateActionEntries()
        {
            NetgroupType nodeType = _currentTreeItem.Current.Type;
            Func<GuardParamActionType, bool> predicate = n => true;
            // The node type is read once above, so every entry carries the same type as the
            // filter.
            if (nodeType.IsLightAgent())
            {
                predicate = n => n != GuardParamActionType.Quarantine;
            }

            IEnumerable<ActionEntryWithNodeType> actionEntriesWithNodeTypes = _comboboxEntries.Action
                .Where(predicate)
                .Select(n => new ActionEntryWithNodeType
                {
                    ActionEntry = n, ClientNodeType = nodeType
                });
            _actionEntriesWithNodeTypeProperty.Clear();
            _actionEntriesWithNodeTypeProperty.AddRange(actionEntriesWithNodeTypes);
        }

        /// <summary>
        /// Filled on first read after a clear, so a selection change rebuilds it for the new node
        /// type.
        /// </summary>
        public ObservableCollection<ActionEntryWithNodeType> ActionEntriesWithNodeTypeProperty
        {
            get
            {
                // An empty list is taken as a sign that the list must be rebuilt.
                if (_actionEntriesWithNodeTypeProperty.Count == 0)
                {
                    PopulateActionEntries();
                }

                return _actionEntriesWithNodeTypeProperty;
            }
        }

        /// <summary>
        /// Selects the archive action for the current node type. A light agent whose setting has no
        /// entry here falls back to DetectOnly_Exception without writing it back.
        /// </summary>
        public ArchiveActionEntryWithNodeType SelectedArchiveActionOnVirus
        {
            get
            {
                ArchiveActionEntryWithNodeType selectedEntry = _archiveActionEntriesWithNodeTypeProperty.FirstOrDefault(n =>
                    n.ActionEntry == _monitorSettings.ActionOnInfectedArchive
                    && n.ClientNodeType == _currentTreeItem.Current.Type);
                // This covers NoDetect_Exception, which PopulateArchiveActionEntries filters out
                // for light agents.
                if (selectedEntry == null && IsLightAgent)
                {
                    selectedEntry = _archiveActionEntriesWithNodeTypeProperty.FirstOrDefault(n =>
                        n.ActionEntry == GuardParamActionArchiveType.DetectOnly_Exception);
                }

                return selectedEntry;
            }
            set { _monitorSettings.ActionOnInfectedArchive = value?.ActionEntry; }
        }

        /// <summary>
        /// Builds the archive action list tagged with the current node type, taking
        /// NoDetect_Exception out for light agents.
        /// </summary>
        private void PopulateArchiveActionEntries()
        {
            Func<GuardParamActionArchiveType, bool> predicate = n => true;
            // IsLightAgent reads the same tree item whose type tags each entry.
            if (IsLightAgent)
            {
                predicate = n => n != GuardParamActionArchiveType.NoDetect_Exception;
            }

            IEnumerable<ArchiveActionEntryWithNodeType> actionEntriesWithNodeTypes = _comboboxEntries.ActionArchives
                .Where(predicate)
                .Select(n => new ArchiveActionEntryWithNodeType
                {
                    ActionEntry = n, ClientNodeType = _currentTreeItem.Current.Type
                });
            _archiveActionEntriesWithNodeTypeProperty.Clear();
            _archiveActionEntriesWithNodeTypeProperty.AddRange(actionEntriesWithNodeTypes);
        }

        /// <summary>
        /// Rebuilt lazily when empty, in the same way as the virus action list.
        /// </summary>
        public ObservableCollection<ArchiveActionEntryWithNodeType> ArchiveActionEntriesWithNodeTypeProperty
        {
            get
            {
                if (_archiveActionEntriesWithNodeTypeProperty.Count == 0)
                {
                    PopulateArchiveActionEntries();
                }

                return _archiveActionEntriesWithNodeTypeProperty;
            }
        }

        public ObservableCollection<GuardParamScanMode> ScanModeEntries
        {
            get { return _comboboxEntries.ScanModes; }
        }

        public ObservableCollection<FileTypeParam> FileTypeEntries
        {
            get { return _fileTypes; }
        }

        public ObservableCollection<BehaviourBlockerActionType> BehaviourEntries
        {
            get { return _comboboxEntries.Behaviour; }
        }

        public ObservableCollection<BeastActionType> BeastEntries
        {
            get { return _comboboxEntries.Beast; }
        }

        /// <summary>
        /// Collapsed only when every server of the current item runs a single engine. With no tree
        /// item it stays visible. An item with no servers also collapses, because All is true on an
        /// empty set.
        /// </summary>
        public Visibility IsSelectEngineVisible
        {
            get
            {
                Visibility visibility = Visibility.Visible;
                if (CurrentTreeItem != null && CurrentTreeItem.ServerNames.All(s => _serviceSettings.Server[s].IsSingleEngine))
                {
                    visibility = Visibility.Collapsed;
                }

                return visibility;
            }
        }

        /// <summary>
        /// A null Settings or a null Enabled both count as enabled. Light agents, RSS nodes and
        /// disabled Windows options turn engine choice off. For example, a Windows client with
        /// Enabled null gives true.
        /// </summary>
        public bool IsEngineSelectionEnabled
        {
            get
            {
                return (!IsLightAgent &&
                        !IsRssNode
                        && (Settings?.Enabled ?? true))
                       && !DisableWindowsOptions;
            }
        }
        #endregion
    }
}
