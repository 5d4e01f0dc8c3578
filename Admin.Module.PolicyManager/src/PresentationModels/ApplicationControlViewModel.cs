/*
 * Backs the application-control policy page: it loads rule settings for the nodes picked in the
 * client tree, lets the user add, edit or delete rules through dialogs, and sends the result back
 * to the admin service. RefreshTask fetches the settings and keeps the server copy in OldSettings,
 * with an editable view model in Settings; ApplyTask compares or sends Settings and then runs
 * RefreshTask again. Rule edits never change a stored row in place: a new row is inserted and the
 * old one is flagged Deleted, while rows created in this session carry Added and are removed
 * outright. Both task methods are iterators, so each step after a yield runs only when the caller
 * advances them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// Created anew for each import because of the NonShared policy. The constructor gives the base
    /// class a new ApplicationControlView, and that view's DataContext is set to this instance.
    /// </summary>
    [Export(typeof(IApplicationControlViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class ApplicationControlViewModel : ViewManageable, IApplicationControlViewModel
    {
        #region Fields

        /// <summary>
        /// Property paths of the grid columns to show. ApplyClientTreeSelection replaces the whole
        /// list whenever the tree selection changes.
        /// </summary>
        private ObservableCollectionEx<string> _usedColumns = new ObservableCollectionEx<string>();

        /// <summary>
        /// Rules the user has highlighted in the grid. OnSelectionChanged fills it, and RefreshTask
        /// and ApplyTask empty it. The CanExecute checks of EditCommand and DeleteCommand read it.
        /// </summary>
        private readonly ObservableCollectionEx<ApplicationControlRuleItemViewModel> _selectedRules =
            new ObservableCollectionEx<ApplicationControlRuleItemViewModel>();

        /// <summary>
        /// Reused by the ContextMenu getter, which clears and refills it on every read.
        /// </summary>
        private readonly ObservableCollectionEx<MenuItemModel> _contextMenu = new ObservableCollectionEx<MenuItemModel>();

        /// <summary>
        /// The two choices offered for the state selector. Off is not among them, but the
        /// NewCommand check still treats Off as a possible value of Settings.Type.
        /// </summary>
        private readonly ObservableCollection<UserType?> _stateCollection = new ObservableCollection<UserType?>
        {
            UserType.Client,
            UserType.User
        };

        /// <summary>
        /// Choices for the mode selector. Picking Whitelist through SelectedMode also seeds the
        /// default whitelist rows below.
        /// </summary>
        private readonly ObservableCollection<BlackWhiteListMode> _modeCollection = new ObservableCollection<BlackWhiteListMode>
        {
            BlackWhiteListMode.Blacklist,
            BlackWhiteListMode.Whitelist
        };

        /// <summary>
        /// Vendor names that SelectedMode turns into vendor whitelist rules, one row per entry
        /// (eleven rows), when the mode changes to Whitelist.
        /// </summary>
        private readonly string[] HardcodedWhitelistDefaults = new[]
        {
            "G Data Software AG", "Microsoft Corporation", "Kingsoft (Beijing) Security Software Co., Ltd.",
            "Check Point Software Technologies Ltd.", "Qihoo 360 Software (Beijing) Co., Ltd.", "Web Companion (OC)",
            "Ahnlab, Inc.", "Eagle Dynamics SA", "Simple Technology Limited", "E-Decision GmbH", "Audacity Team"
        };

        /// <summary>
        /// Path and hash pairs that SelectedMode turns into file whitelist rows, five in all, when
        /// the mode changes to Whitelist. Each path and hash is copied unchanged into
        /// ApplicationName and MD5.
        /// </summary>
        private readonly WhiteListFileEntry[] HardcodedWhitelistFileDefaults = new[]
        {
            new WhiteListFileEntry
            {
                // The path and hash are stored as given; nothing here checks them.
                fileName = @"C:\Windows\CCM\CcmExec.exe",
                md5 = "2B908A2CA6BED732A04215ECF8AB0C8C",
            },
            new WhiteListFileEntry
            {
                fileName = @"C:\Program Files (x86)\F-Secure\Anti-Virus\fsgk32st.exe",
                md5 = "5FA18C1C78B280E92DD634E5C74A5EB9"
            },
            new WhiteListFileEntry
            {
                fileName = @"C:\Program Files\F-Secure\Anti-Virus\fsgk32st.exe",
                md5 = "5FA18C1C78B280E92DD634E5C74A5EB9"
            },
            new WhiteListFileEntry
            {
                fileName = @"Auto\AdobeARM.exe",
                md5 = "B3C24CDF27CA3FD91D6904C713D8B609"
            },
            new WhiteListFileEntry
            {
                fileName = @"C:\Windows\system32\spoolsv.exe",
                md5 = "E8C2B873F66927282E3DC3E777BCEEB5"
            }
        };

        /// <summary>
        /// Exposes the same collection instance for its whole lifetime, so bindings see
        /// ReplaceRange updates without a property change.
        /// </summary>
        public ObservableCollectionEx<string> UsedColumns
        {
            get { return _usedColumns; }
        }

        #endregion

        /// <summary>
        /// A selection counts as valid only if at least one selected Windows node is a real node
        /// and not a CreateGroupCommand entry. RefreshTask loads settings only when this holds and
        /// otherwise falls back to the defaults.
        /// </summary>
        protected override bool IsSelectionValid
        {
            get { return CurrentTreeItem.SelectedWindowsNodes.Any(item => item.Type != NetgroupType.CreateGroupCommand); }
        }

        /// <summary>
        /// Set from the tree selection in ApplyClientTreeSelection. It is true when any selected
        /// client is of the agent type that IsLimaAgent recognises.
        /// </summary>
        public bool IsLinuxClientSelected
        {
            get { return GetValue("IsLinuxClientSelected", false); }
            private set { SetValue("IsLinuxClientSelected", value); }
        }

        /// <summary>
        /// The grid can be edited only while the base class allows settings and the converter
        /// treats the current state as enabled. The setters of Settings and SelectedUserType raise
        /// a change for this name because it has no backing value of its own.
        /// </summary>
        public bool IsGridEnabled
        {
            get { return (IsSettingsEnabled && StateToEnabledConverter.ConvertStateToEnabled(Settings.Type)); }
        }

        /// <summary>
        /// True when any server in the selection lacks the Server_AppControl capability, according
        /// to _serviceSettings.
        /// </summary>
        public bool IsUnsupportedClientSelected
        {
            get { return GetValue("IsUnsupportedClientSelected", false); }
            private set { SetValue("IsUnsupportedClientSelected", value); }
        }

        /// <summary>
        /// Holds the "all applied" or "not all applied" message picked in RefreshTask from
        /// r.SettingsApplied.
        /// </summary>
        public string StatusText
        {
            get { return GetValue("StatusText", String.Empty); }
            private set { SetValue("StatusText", value); }
        }

        /// <summary>
        /// The three conflict flags below share one pattern: a flag is shown only when settings
        /// have been loaded, the server reported that conflict, and the base class is showing
        /// conflicting items. RefreshTask raises changes for all three.
        /// </summary>
        public bool IsAskNotifyConflictVisible
        {
            get { return (OldSettings != null && OldSettings.AskNotifyConflict && IsConflictingItemsVisible); }
        }

        public bool IsModeConflictVisible
        {
            get { return (OldSettings != null && OldSettings.ModeConflict && IsConflictingItemsVisible); }
        }

        public bool IsStateConflictVisible
        {
            get { return (OldSettings != null && OldSettings.StateConflict && IsConflictingItemsVisible); }
        }

        /// <summary>
        /// The last result returned by the server, or null before a load or after a refresh with no
        /// valid selection. SetChangeModuleMessage and ApplyTask compare its Settings with the
        /// edited Settings to find changes.
        /// </summary>
        public GetApplicationControlSettingsResult OldSettings
        {
            get { return GetValue<GetApplicationControlSettingsResult>("OldSettings"); }
            private set { SetValue<GetApplicationControlSettingsResult>("OldSettings", value); }
        }

        /// <summary>
        /// True only for a node that can have children, with exactly one Windows, Linux or Mac node
        /// selected. For example, one group picked gives true, and two groups give false.
        /// </summary>
        public bool IsDefaultMode
        {
            get
            {
                return (CurrentTreeItem != null
                        && CurrentTreeItem.Current.Type.CanHaveChildren()
                        && CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1);
            }
        }

        /// <summary>
        /// Shows the warning only when the loaded settings say the guard settings turned
        /// application control off and the chosen state is not Off. With no settings loaded the
        /// result is always Collapsed. CheckWarningCommand asks the view to read it again.
        /// </summary>
        public Visibility MonitorWarningVisibility
        {
            get
            {
                Visibility result = Visibility.Collapsed;
                if (OldSettings != null && OldSettings.IsAppCtrlTurnOffByGuardSettings)
                {
                    if (Settings.Type != UserType.Off)
                    {
                        result = Visibility.Visible;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Updated through the IsItemSelected change raised by OnSelectionChanged and RefreshTask.
        /// </summary>
        public bool IsItemSelected
        {
            get { return _selectedRules.Any(); }
        }

        /// <summary>
        /// True if any rule row carries IsUndef.
        /// </summary>
        public bool ShowUndefInfo
        {
            get { return Settings.Data.Any(w => w.IsUndef); }
        }

        /// <summary>
        /// Until a value is set, the getter falls back to a view model over
        /// ApplicationControlSettings.GetDefault(). Every setter call also raises changes for
        /// SelectedUserType and IsGridEnabled, because both are computed from this object.
        /// </summary>
        public ApplicationControlSettingsViewModel Settings
        {
            get
            {
                return GetValue<ApplicationControlSettingsViewModel>("Settings",
                    new ApplicationControlSettingsViewModel(ApplicationControlSettings.GetDefault()));
            }
            set
            {
                SetValue<ApplicationControlSettingsViewModel>("Settings", value);
                NotifyPropertyChanged("SelectedUserType");
                NotifyPropertyChanged("IsGridEnabled");
            }
        }

        public ObservableCollectionEx<ApplicationControlRuleItemViewModel> SelectedRules
        {
            get { return _selectedRules; }
        }

        /// <summary>
        /// Writes straight into Settings.Type. NewCommand is refreshed because it is disabled when
        /// the state is Off.
        /// </summary>
        public UserType? SelectedUserType
        {
            get { return Settings.Type; }
            set
            {
                Settings.Type = value;
                NewCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("IsGridEnabled");
                NotifyPropertyChanged("Settings");
            }
        }

        /// <summary>
        /// Changes only when the value really differs, so picking the same mode again does not add
        /// the default rows a second time in that call.
        /// </summary>
        public BlackWhiteListMode? SelectedMode
        {
            get { return Settings.Mode; }
            set
            {
                if (value != Settings.Mode)
                {
                    Settings.Mode = value;
                    NotifyPropertyChanged("SelectedMode");
                    // Switching to Whitelist adds 11 vendor rows and 5 file rows, 16 in all. Each
                    // is flagged Added, so a later delete or switch back removes it outright
                    // instead of flagging it.
                    if (value == BlackWhiteListMode.Whitelist)
                    {
                        List<ApplicationControlRuleItemViewModel> collectedRules = new List<ApplicationControlRuleItemViewModel>();
                        foreach (string p in HardcodedWhitelistDefaults)
                        {
                            ApplicationControlRuleItemViewModel m =
                                new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem()
                                {
                                    Vendor = p,
                                    UseCase = UseCase.VendorWhiteList,
                                    ListMode = ListMode.White
                                });
                            m.Added = true;
                            collectedRules.Add(m);
                        }

                        foreach(WhiteListFileEntry en in HardcodedWhitelistFileDefaults)
                        {
                            ApplicationControlRuleItemViewModel m =
                                new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem()
                                {
                                    ApplicationName = en.fileName,
                                    MD5 = en.md5,
                                    UseCase = UseCase.FileWhiteList,
                                    ListMode = ListMode.White
                                });
                            m.Added = true;
                            collectedRules.Add(m);
                        }

                        // All defaults are built first and then added in a single AddRange call.
                        Settings.Data.AddRange(collectedRules);
                    }
                    else
                    {
                        // Any mode other than Whitelist, including null, drops the rows whose
                        // UseCase carries the WhiteListVendorUnDefined flag. ToList takes a
                        // snapshot first, because the loop removes items from Settings.Data while
                        // walking it.
                        foreach (ApplicationControlRuleItemViewModel m in Settings.Data.Where(row => row.UseCase.HasFlag(UseCase.WhiteListVendorUnDefined)).ToList())
                        {
                            // Rows added in this session are removed from the list. Stored rows
                            // stay in the list and are only flagged Deleted.
                            if (m.Rule.Added)
                            {
                                Settings.Data.Remove(m);
                            }
                            else
                            {
                                m.Deleted = true;
                            }
                        }
                    }

                    // NewCommand depends on SelectedMode not being null, and EditCommand is
                    // refreshed together with it.
                    NewCommand.RaiseCanExecuteChanged();
                    EditCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read, so the three entries always use the current command instances and
        /// resource strings.
        /// </summary>
        public ObservableCollectionEx<MenuItemModel> ContextMenu
        {
            get
            {
                _contextMenu.Clear();
                _contextMenu.Add(new MenuItemModel("Id-Common.btnAdd", ResHelper<Controls.Resources.Res>.Get("Common.btnAdd"), NewCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.Edit", ResHelper<Controls.Resources.Res>.Get("Common.Edit"), EditCommand));
                _contextMenu.Add(new MenuItemModel("Id-Common.Delete", ResHelper<Controls.Resources.Res>.Get("Common.Delete"), DeleteCommand));
                return _contextMenu;
            }
        }

        public ObservableCollection<UserType?> StateCollection
        {
            get { return _stateCollection; }
        }

        public ObservableCollection<BlackWhiteListMode> ModeCollection
        {
            get { return _modeCollection; }
        }

        /// <summary>
        /// The tenant column is shown only in the admin settings' super user mode.
        /// </summary>
        public bool IsTenantColumnVisible
        {
            get { return _adminSettings.IsSuperUserMode; }
        }

        public ICommand NewCommand { get; private set; }

        public ICommand EditCommand { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        public ICommand CheckWarningCommand { get; private set; }

        public ICommand SelectionChangedCommand { get; private set; }

        /// <summary>
        /// Each command is given a CanExecute predicate here. The base class holds ApplyCommand,
        /// ApplyClientForGroupCommand, ApplyAllCommand and RejectCommand, and this constructor
        /// assigns them too.
        /// </summary>
        [ImportingConstructor]
        public ApplicationControlViewModel(IMessenger messenger, IViewSaveProxy saveProxy,
            IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService,
            IModuleContextService moduleService, IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync,
                new ApplicationControlView())
        {
            // Adding needs write mode, enabled settings, a state other than Off and a chosen mode.
            NewCommand =
                new DelegateCommand(OnNewRule,
                    o => IsSettingsEnabled && IsWriteMode && SelectedUserType != UserType.Off && SelectedMode != null);
            // Editing needs exactly one selected rule. On a non-group node that rule must also be
            // defined for the selected netgroup. For example, a client with one inherited rule
            // selected (IsDefinedForSelectedNetgroupID false) leaves Edit disabled.
            EditCommand = new DelegateCommand(OnEditRule,
                o =>
                    IsSettingsEnabled && IsWriteMode && _selectedRules.Count() == 1 &&
                    (IsGroupSelected || _selectedRules.All(item => item.Rule.IsDefinedForSelectedNetgroupID)));
            // Deleting needs at least one selected rule, and no selected rule may carry the
            // WhiteListVendorUnDefined flag. Off a group, every selected rule must be defined for
            // the selected netgroup. For example, with two rows selected and one carrying that
            // flag, Delete stays disabled.
            DeleteCommand = new DelegateCommand(OnDelete,
                o =>
                    IsSettingsEnabled && IsWriteMode && _selectedRules.Count > 0 &&
                    (!_selectedRules.Any(rule => rule.UseCase.HasFlag(UseCase.WhiteListVendorUnDefined)) &&
                     (IsGroupSelected || _selectedRules.All(item => item.Rule.IsDefinedForSelectedNetgroupID))));
            SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
            CheckWarningCommand = new DelegateCommand(o => NotifyPropertyChanged("MonitorWarningVisibility"));
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            // This apply is offered only when exactly one client tree item is selected and that
            // item is an agent.
            ApplyClientForGroupCommand =
                new DelegateCommand(OnApplyGroup,
                    o =>
                        IsWriteMode && CurrentTreeItem.SelectedClientTreeItems.Count == 1 &&
                        CurrentTreeItem.SelectedClientTreeItems.First().Type.IsAgent());
            // Apply-to-all is disabled while the current tree node is an agent.
            ApplyAllCommand =
                new DelegateCommand(OnApplyAll,
                    o => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
            // Set last, so bindings first read the view model after all commands exist.
            View.DataContext = this;
        }

        /// <summary>
        /// When settings are loaded, write mode is on, and the diff between stored and edited
        /// settings is not null, the module change prompt gets the "save settings" text. Otherwise
        /// it gets an empty string, and no prompt text is set.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            if (OldSettings != null && IsWriteMode &&
                ObjectComparer.CreateDiff(OldSettings.Settings, Settings.ApplicationControlSettings) != null)
                _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
            else
                _moduleService.ChangeModuleMessage = string.Empty;
        }

        /// <summary>
        /// The Linux and unsupported-server flags are set before the base class handles the
        /// selection.
        /// </summary>
        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            IsLinuxClientSelected = e.Param.SelectedClientTreeItems.Any(client => client.Type.IsLimaAgent());
            IsUnsupportedClientSelected =
                e.Param.ServerNames.Any(s => !_serviceSettings.HasCapabilities(s, Capabilities.Server_AppControl));
            base.ApplyClientTreeSelection(e);

            // Nodes that can have children get an extra first column that shows whether each rule
            // is defined on the selected netgroup. Its path is built from two property names
            // joined with a dot, so the column binds to Rule and then to
            // IsDefinedForSelectedNetgroupID.
            if (e.Param.Current.Type.CanHaveChildren())
            {
                UsedColumns.ReplaceRange(new List<string>
                {
                    PropertyNameHelper.GetPropertyName<ApplicationControlRuleItemViewModel>(u => u.Rule) + "." +
                    PropertyNameHelper.GetPropertyName<ApplicationControlRuleItem>(u => u.IsDefinedForSelectedNetgroupID),
                    PropertyNameHelper.GetPropertyName<ApplicationControlRuleItemViewModel>(u => u.Description),
                    PropertyNameHelper.GetPropertyName<ApplicationControlRuleItemViewModel>(u => u.UseCaseDescription),
                    PropertyNameHelper.GetPropertyName<ApplicationControlRuleItemViewModel>(u => u.Content)
                });
            }
            else
            {
                UsedColumns.ReplaceRange(new List<string>
                {
                    PropertyNameHelper.GetPropertyName<ApplicationControlRuleItemViewModel>(u => u.Description),
                    PropertyNameHelper.GetPropertyName<ApplicationControlRuleItemViewModel>(u => u.UseCaseDescription),
                    PropertyNameHelper.GetPropertyName<ApplicationControlRuleItemViewModel>(u => u.Content)
                });
            }

            // The node type and selection count may have changed, so the view must read
            // IsDefaultMode again.
            NotifyPropertyChanged("IsDefaultMode");
        }

        /// <summary>
        /// Produces one task: a server fetch when the selection is valid, or a reset to defaults
        /// otherwise. The lines after the yield run only when the caller advances the iterator
        /// again.
        /// </summary>
        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                // The query covers every selected Windows node, and the current Content node is
                // sent as the selected item.
                yield return _adminService.InvokeAsync<GetSettingsParam, GetApplicationControlSettingsResult>(
                    (c) => c.BeginGetApplicationControlSettings,
                    (c) => c.EndGetApplicationControlSettings,
                    new GetSettingsParam()
                    {
                        AllItems = CurrentTreeItem.SelectedWindowsNodes.ToIDsParam(),
                        SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.Content).IDParam
                    },
                    (r) =>
                    {
                        // OldSettings keeps the result itself, while Settings is built as a new
                        // ApplicationControlSettings from r.Settings. The two are later compared
                        // to detect edits.
                        OldSettings = r;
                        Settings = new ApplicationControlSettingsViewModel(new ApplicationControlSettings(r.Settings));
                        StatusText = r.SettingsApplied
                            ? ResHelper<Controls.Resources.Res>.Get("Common.MsgSettingsAllApply")
                            : ResHelper<Controls.Resources.Res>.Get("Common.MsgSettingsNotAllApply");
                        NotifyPropertyChanged("SelectedMode", "SelectedUserType", "MonitorWarningVisibility",
                            "IsSettingsEnabled", "IsGridEnabled");
                        // Raised explicitly because NewCommand depends on the newly loaded state
                        // and mode.
                        NewCommand.RaiseCanExecuteChanged();
                        // The server alias is written into each conflicting entry as the list is
                        // rebuilt.
                        ConflictingItems.ReplaceRange(
                            r.ConflictingClients.Select(diff =>
                            {
                                diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                return diff;
                            }));
                    });
            }
            else
            {
                // The reset runs through the UI sync context because it changes bound properties
                // and collections.
                yield return _uiSync.Execute(() =>
                {
                    OldSettings = null;
                    Settings = new ApplicationControlSettingsViewModel(ApplicationControlSettings.GetDefault());
                    NotifyPropertyChanged("SelectedMode", "SelectedUserType", "MonitorWarningVisibility");
                    ConflictingItems.Clear();
                });
            }

            // Every refresh empties the selection, so the commands and conflict flags are
            // re-announced afterwards.
            _selectedRules.Clear();
            NotifyPropertyChanged("IsItemSelected", "IsAskNotifyConflictVisible", "IsModeConflictVisible",
                "IsStateConflictVisible");
        }

        /// <summary>
        /// Runs as a chain of tasks: an optional UNC warning, clearing the selection, sending
        /// settings, an optional offer to turn the monitor on, and a final refresh. Nothing is sent
        /// when the payload turns out to be null.
        /// </summary>
        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            // abort is set only from the dialog's Click callback and read right after the modal
            // dialog call.
            bool abort = false;
            if (!_adminSettings.HideUNCNetworkWarningApplicationControl)
            {
                // The warning applies when any rule path starts with a backslash, as UNC paths do,
                // and the loaded settings report that the guard settings turned UNC paths off. It
                // is skipped once the user has chosen to hide it.
                if (Settings.Data.Find(e => e.ApplicationPath.StartsWithI(@"\")) != null && OldSettings.IsUNCPathsTurnedOffByGuardSettings)
                {
                    _uiVisualizer.ShowDialogModel<IYesNoSaveDialogViewModel>(this,
                        new DialogOptions()
                        {
                            Title = ResHelper<Controls.Resources.Res>.Get("YesNoSaveDialog.TitleConfirm"),
                            Buttons = new[] { DialogButton.Yes, DialogButton.No },
                            IsModal = true,
                            Init = (o) => { (o as IYesNoSaveDialogViewModel)?.Init(ResHelper<Controls.Resources.Res>.Get("Common.UNCNetworkAccessWarning"), "", "", ""); },
                            Click = (o, b) =>
                                    {
                                        // Ticking the save option hides this warning from then on,
                                        // whichever button is pressed.
                                        if (((YesNoSaveDialogViewModel) o).SaveSelection)
                                        {
                                            _adminSettings.HideUNCNetworkWarningApplicationControl = true;
                                        }

                                        // Only No cancels the apply. Yes carries on.
                                        if (b == DialogButton.No)
                                        {
                                            abort = true;
                                        }
                                        return true;
                                    }
                        });
                }
            }

            if (abort)
            {
                yield break;
            }

            // The grid selection is cleared on the UI context before the payload is built.
            yield return _uiSync.Execute(() => { SelectedRules.Clear(); });

            ApplicationControlSettings payLoad = null;
            // Group, server and all-apply send the full settings. A client-only apply sends only
            // the diff against the loaded settings. If nothing changed, that diff is null and the
            // block below is skipped.
            if (applyType != ApplyType.ApplyForClient)
            {
                payLoad = Settings.ApplicationControlSettings;
            }
            else
            {
                payLoad = ObjectComparer.CreateDiff(OldSettings.Settings, Settings.ApplicationControlSettings);
            }

            if (payLoad != null)
            {
                _moduleService.ChangeModuleMessage = string.Empty;
                // Filled by the callback of the next task. It is read after the yield, so it holds
                // the server's answer only once the task has finished and the iterator resumes.
                IDsParam netgroupIdsWithDeactivatedMonitor = null;
                // Explicit netgroupIDs take precedence. Otherwise a server apply targets the
                // client's siblings, and the other types target the selected Windows, Linux and
                // Mac nodes. ApplyForGroup is true for every type except ApplyForClient.
                yield return _adminService.InvokeAsync<ApplySettingsByIDParam<ApplicationControlSettings>, IDsParam>(
                    (c) => c.BeginApplyApplicationControlSettings,
                    (c) => c.EndApplyApplicationControlSettings,
                    new ApplySettingsByIDParam<ApplicationControlSettings>
                    {
                        NetgroupIDs = (netgroupIDs ?? (applyType == ApplyType.ApplyForServer
                            ? CurrentTreeItem.ClientSiblings.ToIDsParam()
                            : CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam())),
                        PayLoad = payLoad,
                        ApplyForGroup = applyType != ApplyType.ApplyForClient
                    },
                    (ids) => { netgroupIdsWithDeactivatedMonitor = ids; });

                // The server returns the netgroups whose monitor is off. The user is asked to turn
                // it on only when the state includes the User mode, meaning User or ClientAndUser.
                if (netgroupIdsWithDeactivatedMonitor != null && netgroupIdsWithDeactivatedMonitor.Any())
                {
                    if (Settings.Type == UserType.User || Settings.Type == UserType.ClientAndUser)
                    {
                        bool enableMonitor = false;
                        yield return _uiVisualizer.ShowYesNo(
                            ResHelper<Module.PolicyManager.Resources.Res>.Get("ApplicationControlView.msgSwitchMonitorOnForAppControl"),
                            CustomDialogIcons.Question,
                            r =>
                            {
                                if (r == CustomDialogResults.Yes)
                                {
                                    enableMonitor = true;
                                }
                            });

                        // Set by the Yes answer of the previous dialog task, and read once that
                        // task has been yielded.
                        if (enableMonitor)
                        {
                            // Enables the guard only for the netgroups the server reported.
                            yield return
                                _adminService.InvokeAsync<IDsParam>((c) => c.BeginEnableGuard,
                                    (c) => c.EndEnableGuard, netgroupIdsWithDeactivatedMonitor, null);
                        }
                    }
                }

                // Reloads the settings after a successful send, so OldSettings matches what was
                // stored.
                yield return _adminService.InvokeAsync(RefreshTask(), () => { });
            }
        }

        /// <summary>
        /// Only MapSelectorEventArgs replace the selection. Any other argument just re-evaluates
        /// the commands and IsItemSelected.
        /// </summary>
        private void OnSelectionChanged(object obj)
        {
            if (obj is MapSelectorEventArgs)
            {
                SelectedRules.ReplaceRange(((MapSelectorEventArgs) obj).SelectedItems
                    .Cast<ApplicationControlRuleItemViewModel>());
            }

            DeleteCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
            NotifyPropertyChanged("IsItemSelected");
        }

        /// <summary>
        /// Picks the dialog from the first selected rule's UseCase flags, checked in order:
        /// BlackListVendorDefined opens the file dialog, WhiteListFolder the folder dialog, and
        /// VendorBlacklist the vendor dialog. The dialog edits a new row built from the rule, so
        /// the original row stays untouched until the user commits.
        /// </summary>
        private void OnEditRule(object obj)
        {
            ApplicationControlRuleItemViewModel oldItem = _selectedRules.First();
            if (_selectedRules.First().UseCase.HasFlag(UseCase.BlackListVendorDefined))
            {
                ApplicationControlRuleItemViewModel newItem =
                    new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem(_selectedRules.First().Rule));
                _uiVisualizer.ShowDialogModel<INewFileRuleDialogViewModel>(this,
                    new DialogOptions()
                    {
                        Title = ResHelper<Module.PolicyManager.Resources.Res>.Get("NewFileRuleDialog.Title"),
                        Init = (o) => { (o as NewFileRuleDialogViewModel).Init(newItem, CurrentTreeItem.DeepClone()); },
                        Click = (o, b) =>
                        {
                            // Any non-commit button closes the dialog without changes.
                            if (!b.IsCommit())
                            {
                                return true;
                            }

                            if ((o as NewFileRuleDialogViewModel).IsValid)
                            {
                                // A committed edit is kept when the old row was undefined or
                                // differs by Equals. The new row is inserted at the old row's
                                // index, pushing the old row down by one (for example, old at 3
                                // becomes 4), and the old row is flagged Deleted.
                                if (oldItem.IsUndef || !oldItem.Equals(newItem))
                                {
                                    newItem.Added = true;
                                    newItem.Rule.IsDefinedForSelectedNetgroupID = true;
                                    Settings.Data.Insert(Settings.Data.IndexOf(oldItem), newItem);
                                    oldItem.IsUndef = false;
                                    oldItem.Deleted = true;
                                }
                                return true;
                            }

                            // Returns false when the form is invalid, and nothing is added.
                            return false;
                        }
                    });
            }
            else if (_selectedRules.First().UseCase.HasFlag(UseCase.WhiteListFolder))
            {
                ApplicationControlRuleItemViewModel newItem =
                    new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem(_selectedRules.First().Rule));
                _uiVisualizer.ShowDialogModel<INewFolderRuleDialogViewModel>(this,
                    new DialogOptions()
                    {
                        Title = ResHelper<Module.PolicyManager.Resources.Res>.Get("NewFolderRuleDialog.Title"),
                        Click = (o, b) =>
                        {
                            if (!b.IsCommit())
                            {
                                return true;
                            }
                            // Same commit rules as the file branch: cancel closes, invalid returns
                            // false, and a changed or undefined row is replaced by insert plus a
                            // Deleted flag.
                            if (!((NewFolderRuleDialogViewModel) o).IsValid)
                            {
                                return false;
                            }
                            if (oldItem.IsUndef || !oldItem.Equals(newItem))
                            {
                                newItem.Added = true;
                                newItem.Rule.IsDefinedForSelectedNetgroupID = true;
                                Settings.Data.Insert(Settings.Data.IndexOf(oldItem), newItem);
                                oldItem.IsUndef = false;
                                oldItem.Deleted = true;
                            }

                            return true;
                        },
                        Init = (o) => { (o as INewFolderRuleDialogViewModel)?.Init(newItem, CurrentTreeItem.DeepClone()); }
                    });
            }
            else if (_selectedRules.First().UseCase.HasFlag(UseCase.VendorBlacklist))
            {
                ApplicationControlRuleItemViewModel newItem =
                    new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem(oldItem.Rule));
                // Rules whose vendor equals this exact pattern cannot be edited, and the method
                // returns at once.
                if (oldItem.Vendor == "G Data*")
                {
                    return;
                }
                // Exclusions not loaded yet are fetched by the parent rule's hash for the selected
                // nodes, and the dialog opens only from the callback. A null answer opens nothing.
                if (oldItem.Rule.Excludes == null)
                {
                    _adminService.InvokeAsync<ItemPair<IDsParam, string>, List<ApplicationControlRuleItem>>(
                        (c) => c.BeginGetByParentHash,
                        (c) => c.EndGetByParentHash,
                        new ItemPair<IDsParam, string>(CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam(), oldItem.Rule.Hash),
                        policies =>
                        {
                            if (policies == null)
                            {
                                return;
                            }
                            if (policies.Any())
                            {
                                // The fetched exclusions are also stored, as new item objects, on
                                // the matching rule in OldSettings. Later diffs between
                                // OldSettings and Settings then start from the same exclusion
                                // list.
                                ApplicationControlRuleItem itemRef =
                                    OldSettings.Settings.Data.Find(item => item.Hash == oldItem.Rule.Hash);
                                if (itemRef != null)
                                {
                                    itemRef.Excludes =
                                        new List<ApplicationControlRuleItem>(
                                            policies.Select(p => new ApplicationControlRuleItem(p))).ToList();
                                }
                                oldItem.Rule.Excludes = policies;
                            }
                            else
                            {
                                // An empty answer stores an empty list, so Excludes is no longer
                                // null and the next edit skips the fetch.
                                oldItem.Rule.Excludes = new List<ApplicationControlRuleItem>();
                            }
                            EditVendorRule(oldItem, newItem);
                        });
                    // Returns here because the callback opens the dialog itself.
                    return;
                }
                else
                {
                    EditVendorRule(oldItem, newItem);
                }
            }
        }

        /// <summary>
        /// Gives newItem new exclusion rows built from oldItem's. Changes made in the dialog then
        /// touch only the new row's list.
        /// </summary>
        private void EditVendorRule(ApplicationControlRuleItemViewModel oldItem, ApplicationControlRuleItemViewModel newItem)
        {
            newItem.Excludes.ReplaceRange(oldItem.Excludes.Select(item =>
            {
                return new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem(item.Rule));
            }));

            _uiVisualizer.ShowDialogModel<INewVendorRuleDialogViewModel>(this,
                new DialogOptions()
                {
                    Title = ResHelper<Module.PolicyManager.Resources.Res>.Get("NewVendorRuleDialog.Title"),
                    Click = (o, b) =>
                    {
                        if (!b.IsCommit())
                        {
                            return true;
                        }

                        if (!(o as NewVendorRuleDialogViewModel).IsValid)
                        {
                            return false;
                        }

                        // Unlike the file and folder edits, this one detects a change with
                        // ObjectComparer.CreateDiff on the two rules, which also covers
                        // differences in the exclusions. An undefined new row is also treated as
                        // changed.
                        if ((ObjectComparer.CreateDiff(oldItem.Rule, newItem.Rule) != null) || newItem.IsUndef)
                        {
                            newItem.Added = true;
                            newItem.Rule.IsDefinedForSelectedNetgroupID = true;
                            Settings.Data.Insert(Settings.Data.IndexOf(oldItem), newItem);
                            oldItem.IsUndef = false;
                            oldItem.Deleted = true;
                        }
                        return true;
                    },
                    Init = (o) => { (o as NewVendorRuleDialogViewModel)?.Init(newItem, CurrentTreeItem.DeepClone()); }
                });
        }

        /// <summary>
        /// Two steps: the first dialog picks the rule type, then a type-specific dialog fills in a
        /// new row. The row is added to Settings.Data only when that second dialog is committed
        /// with a valid form.
        /// </summary>
        private void OnNewRule(object obj)
        {
            _uiVisualizer.ShowDialogModel<INewRuleDialogViewModel>(this,
                new DialogOptions()
                {
                    IsGlobalScrollViewerEnabled = false,
                    Title = ResHelper<Module.PolicyManager.Resources.Res>.Get("ApplicationControlView.RuleDialogTitleNew"),
                    Init = (o) => { (o as INewRuleDialogViewModel)?.Init(true); },
                    Click = (o, b) =>
                    {
                        if (!b.IsCommit())
                        {
                            return true;
                        }
                        INewRuleDialogViewModel rule = o as INewRuleDialogViewModel;
                        ApplicationControlRuleItemViewModel model =
                            new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem());
                        // New rows are always defined on the selected netgroup. Their list mode
                        // follows the current mode: Blacklist gives Black, and any other value
                        // gives White.
                        model.Rule.IsDefinedForSelectedNetgroupID = true;
                        model.Rule.ListMode = SelectedMode == BlackWhiteListMode.Blacklist
                            ? ListMode.Black
                            : ListMode.White;
                        switch (rule.Type)
                        {
                            // File rules get UseCase.BlackListVendorDefined, which is the flag
                            // OnEditRule checks to reopen the file dialog.
                            case NewRuleDialogViewModel.RuleType.File:
                                model.UseCase = UseCase.BlackListVendorDefined;
                                _uiVisualizer.ShowDialogModel<INewFileRuleDialogViewModel>(this,
                                    new DialogOptions()
                                    {
                                        IsGlobalScrollViewerEnabled = false,
                                        Title = ResHelper<Module.PolicyManager.Resources.Res>.Get("NewFileRuleDialog.Title"),
                                        Init = (p) => { (p as NewFileRuleDialogViewModel).Init(model, CurrentTreeItem.DeepClone()); },
                                        Click = (o2, b2) =>
                                        {
                                            if (!b2.IsCommit())
                                            {
                                                return true;
                                            }

                                            if ((o2 as NewFileRuleDialogViewModel).IsValid)
                                            {
                                                model.Added = true;
                                                Settings.Data.Add(model);
                                                return true;
                                            }

                                            return false;
                                        }
                                    });
                                break;
                            case NewRuleDialogViewModel.RuleType.Folder:
                                // Folder rules start with ApplicationSubPath turned on.
                                model.UseCase = UseCase.WhiteListFolder;
                                model.ApplicationSubPath = true;
                                _uiVisualizer.ShowDialogModel<INewFolderRuleDialogViewModel>(this,
                                    new DialogOptions()
                                    {
                                        IsGlobalScrollViewerEnabled = false,
                                        Title = ResHelper<Module.PolicyManager.Resources.Res>.Get("NewFolderRuleDialog.Title"),
                                        Init = (p) => { (p as NewFolderRuleDialogViewModel)?.Init(model, CurrentTreeItem.DeepClone()); },
                                        Click = (o2, b2) =>
                                        {
                                            if (!b2.IsCommit())
                                            {
                                                return true;
                                            }

                                            if ((o2 as NewFolderRuleDialogViewModel).IsValid)
                                            {
                                                model.Added = true;
                                                Settings.Data.Add(model);
                                                return true;
                                            }

                                            return false;
                                        }
                                    });
                                break;
                            case NewRuleDialogViewModel.RuleType.Vendor:
                                model.UseCase = UseCase.VendorBlacklist;
                                // Vendor rules start with an empty exclusion list, so OnEditRule
                                // never needs to fetch one for them.
                                model.Rule.Excludes = new List<ApplicationControlRuleItem>();
                                _uiVisualizer.ShowDialogModel<INewVendorRuleDialogViewModel>(this,
                                    new DialogOptions()
                                    {
                                        IsGlobalScrollViewerEnabled = false,
                                        Title =  ResHelper<Module.PolicyManager.Resources.Res>.Get("NewVendorRuleDialog.Title"),
                                        Init = (p) => { (p as NewVendorRuleDialogViewModel)?.Init(model, CurrentTreeItem.DeepClone()); },
                                        Click = (o2, b2) =>
                                        {
                                            if (!b2.IsCommit())
                                            {
                                                return true;
                                            }

                                            if ((o2 as NewVendorRuleDialogViewModel).IsValid)
                                            {
                                                model.Added = true;
                                                Settings.Data.Add(model);
                                                return true;
                                            }

                                            return false;
                                        }
                                    });
                                break;
                        }

                        // The type dialog returns true after any committed choice. The added row
                        // depends only on the nested dialog.
                        return true;
                    }
                });
        }

        /// <summary>
        /// Keyboard events go on only for the Delete key. Other argument types go straight to the
        /// confirmation.
        /// </summary>
        private void OnDelete(object obj)
        {
            if (obj is MapKeyboardEventArgs)
            {
                if (((MapKeyboardEventArgs) obj).Key != Key.Delete)
                {
                    return;
                }
            }

            _uiVisualizer.ShowYesNo(ResHelper<Res>.Get("Common.ConfirmDelete"),
                CustomDialogIcons.Question,
                r =>
                {
                    if (r != CustomDialogResults.Yes)
                    {
                        return;
                    }

                    // Walks the selection from the end. Rows added in this session are removed
                    // from Settings.Data. Stored rows stay in the list, flagged Deleted, with
                    // IsUndef and Added cleared.
                    for (int i = _selectedRules.Count - 1; i >= 0; i--)
                    {
                        ApplicationControlRuleItemViewModel item = _selectedRules[i];
                        item.Deleted = true;

                        if (item.Added)
                        {
                            Settings.Data.Remove(item);
                        }
                        else
                        {
                            item.Deleted = true;
                            item.IsUndef = false;
                            item.Added = false;
                        }
                    }
                },
                ResHelper<Module.PolicyManager.Resources.Res>.Get("ApplicationControlView.ConfirmDeleteTitle"));
        }

        /// <summary>
        /// Holds one default file whitelist entry, a path and a hash, that SelectedMode copies into
        /// a rule.
        /// </summary>
        private struct WhiteListFileEntry
        {
            public string fileName;
            public string md5;
        }
    }
}
