/*
 * Backs the firewall overview page for the client tree selection: it loads firewall settings for
 * the selected nodes through the admin service, edits them and sends them back. Each refresh
 * stores the server result in OldSettings and a deep clone in Settings. The view binds to the
 * clone, so the two can be compared to detect unsaved edits and to build the payload for a single
 * apply. It also fills the profile and tenant lists, shows per-setting conflict flags, and
 * publishes a menu for jumping to rule sets.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using FirewallResources = Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.PresentationModels
{
    /// <summary>
    /// NonShared creation means each import gets its own view model instance, each with its own
    /// OverviewView.
    /// </summary>
    [Export(typeof(IOverviewViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public sealed class OverviewViewModel : ViewManageable, IOverviewViewModel, IAttachable
    {
        /// <summary>
        /// Backing cache for DefaultMenu, filled on first access.
        /// </summary>
        private MenuItemModel _defaultMenu;

        [ImportingConstructor]
        public OverviewViewModel(IMessenger messenger,
            IUIVisualizerService uiVisualizer,
            IAdminServiceProvider adminService,
            IAdminServiceSettings serviceSettings,
            IAdminSettings settings,
            IViewSaveProxy saveProxy,
            IModuleContextService moduleService,
            IUISyncContext uiSync)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new OverviewView())
        {
            // All four commands are gated on IsWriteMode. Group apply needs an agent as the
            // current tree node, and apply-all needs a non-agent node, so at most one of the two
            // is executable at a time.
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => IsWriteMode && CurrentTreeItem.Current.Type.IsAgent());
            ApplyAllCommand = new DelegateCommand(OnApplyAll, o => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());

            // Executing this command only raises a change notification for
            // EnableOffsiteProfileChange. The FirewallProfile setter does not raise it, so this is
            // how the view re-evaluates the offsite controls. It can run only while
            // EnableProfileChange is true.
            UpdateOffsiteProfileCommand = new DelegateCommand(o => NotifyPropertyChanged("EnableOffsiteProfileChange"),
                o => EnableProfileChange);

            // A null settings object counts as not master admin.
            IsMasterAdmin = settings != null && settings.IsMasterAdmin;
            // The view is created in the base constructor call, and bindings resolve against this
            // instance from here on.
            View.DataContext = this;
        }

        public ICommand UpdateOffsiteProfileCommand { get; private set; }

        /// <summary>
        /// The seven conflict-visibility properties share one rule: true only when settings are
        /// loaded, the matching flag in OldSettings is set, and IsConflictingItemsVisible holds.
        /// They are computed, so RefreshTask raises their notifications by name.
        /// </summary>
        public bool IsEnableFirewallConflictVisible
        {
            get { return OldSettings != null && OldSettings.EnableFirewallConflict && IsConflictingItemsVisible; }
        }

        public bool IsEnableOffsiteConfigChangeConflictVisible
        {
            get { return OldSettings != null && OldSettings.EnableOffsiteConfigChangeConflict && IsConflictingItemsVisible; }
        }

        public bool IsEnableOffsiteConfigConflictVisible
        {
            get { return OldSettings != null && OldSettings.EnableOffsiteConfigConflict && IsConflictingItemsVisible; }
        }

        public bool IsFirewallProfileConflictVisible
        {
            get { return OldSettings != null && OldSettings.FirewallProfileConflict && IsConflictingItemsVisible; }
        }

        public bool IsOffsiteProfileConflictVisible
        {
            get { return OldSettings != null && OldSettings.OffsiteProfileConflict && IsConflictingItemsVisible; }
        }

        public bool IsReportBlockedAppsConflictVisible
        {
            get { return OldSettings != null && OldSettings.ReportBlockedAppsConflict && IsConflictingItemsVisible; }
        }

        public bool IsUserMayDeactivateFirewallConflictVisible
        {
            get { return OldSettings != null && OldSettings.UserMayDeactivateFirewallConflict && IsConflictingItemsVisible; }
        }
        
        /// <summary>
        /// Holds the unmodified server result from the last successful refresh. It is null before
        /// that and after a refresh with an invalid selection.
        /// </summary>
        public FirewallOverviewData OldSettings
        {
            get { return GetValue<FirewallOverviewData>(nameof(OldSettings)); }
            private set { SetValue(nameof(OldSettings), value); }
        }

        public FirewallSettingsViewModel Settings
        {
            get
            {
                // Until a refresh stores settings, this falls back to a placeholder whose firewall
                // and offsite profiles are both -1.
                return GetValue(nameof(Settings), new FirewallSettingsViewModel(new FirewallSettings
                {
                    FirewallProfile = -1,
                    OffsiteProfile = -1
                }));
            }

            private set { SetValue(nameof(Settings), value); }
        }

        public string StatusText
        {
            get { return GetValue(nameof(StatusText), string.Empty); }
            private set { SetValue(nameof(StatusText), value); }
        }

        /// <summary>
        /// Reads and writes go straight through to Settings, the deep-cloned copy, so OldSettings
        /// keeps the server values.
        /// </summary>
        public int? FirewallProfile
        {
            get
            {
                return Settings.FirewallProfile;
            }
            set
            {
                if (Settings.FirewallProfile != value)
                {
                    Settings.FirewallProfile = value;
                    NotifyPropertyChanged(nameof(FirewallProfile));
                    // Clears the offsite choice when the firewall profile is below 1 or matches
                    // it. For example, with offsite 3, picking firewall 3 resets offsite to -1. A
                    // null firewall profile fails the < 1 test, so it resets offsite only when
                    // offsite is also null.
                    if (FirewallProfile < 1 || (FirewallProfile == OffsiteProfile))
                        OffsiteProfile = -1;
                    // Rebuilds the offsite list without the chosen firewall profile but keeps IDs
                    // below 1. For example, ProfileItems -1, 3, 5 and firewall 3 give offsite
                    // items -1 and 5.
                    OffsiteProfileItems.ReplaceRange(ProfileItems
                        .Where(p => p.ID != value || p.ID < 1)
                        );
                }
            }
        }

        public int? OffsiteProfile
        {
            get
            {
                return Settings.OffsiteProfile;
            }
            set
            {
                // Writes and notifies only on a real change, so rebinding the same value does
                // nothing.
                if (Settings.OffsiteProfile != value)
                {
                    Settings.OffsiteProfile = value;
                    NotifyPropertyChanged(nameof(OffsiteProfile));
                }
            }
        }

        public ObservableCollectionEx<TenantItem> TenantItems { get; } = new ObservableCollectionEx<TenantItem>();
        public ObservableCollectionEx<ProfileItemData> ProfileItems { get; } = new ObservableCollectionEx<ProfileItemData>();
        public ObservableCollectionEx<ProfileItemData> OffsiteProfileItems { get; } = new ObservableCollectionEx<ProfileItemData>();

        /// <summary>
        /// True when at least one selected Windows, Linux or Mac node is not an unsupported agent.
        /// An empty selection gives false, which sends RefreshTask down its reset branch.
        /// </summary>
        protected override bool IsSelectionValid
        {
            get { return CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any(item => (item.Type != NetgroupType.UnsupportedAgent)); }
        }

        public bool EnableProfileChange
        {
            get { return GetValue<bool>(nameof(EnableProfileChange)); }
            set
            {
                // EnableOffsiteProfileChange derives from this value, so its notification is
                // raised on every set, even when the value is unchanged.
                SetValue(nameof(EnableProfileChange), value);
                NotifyPropertyChanged(nameof(EnableOffsiteProfileChange));
            }
        }

        public bool EnableOffsiteProfileChange
        {
            get
            {
                // A null firewall profile or the -1 entry disables offsite changes. Only an ID
                // above zero enables them.
                return EnableProfileChange && Settings.FirewallProfile > 0;
            }
        }

        public bool IsMasterAdmin
        {
            get { return GetValue<bool>(nameof(IsMasterAdmin)); }
            private set { SetValue(nameof(IsMasterAdmin), value); }
        }

        public bool IsLinuxClientSelected
        {
            // Raised manually from ApplyClientTreeSelection, since it depends on the tree
            // selection rather than on stored values.
            get { return CurrentTreeItem.SelectedClientTreeItems.Any(item => item.Type.IsLimaAgent()); }
        }

        public bool IsUnsupportedClientSelected
        {
            // True when any selected client's server lacks the DeviceControl capability according
            // to the service settings.
            get { return CurrentTreeItem.SelectedClientTreeItems.Any(item=>!_serviceSettings.HasCapabilities(item.ServerName, Capabilities.DeviceControl)); }
        }

        private MenuItemModel DefaultMenu
        {
            get
            {
                if (_defaultMenu != null)
                    return _defaultMenu;

                // Built once and reused, so later Attach calls publish the same menu object. The
                // edit entry additionally requires Settings to be non-null.
                return _defaultMenu = new MenuItemModel(
                    "Id-DefaultView.Title",
                    ResHelper<FirewallResources>.Get("DefaultView.Title"),
                    new[]
                    {
                        new MenuItemModel(
                            "Id-OverviewView.mnuItemNewRuleSet",
                            ResHelper<FirewallResources>.Get("OverviewView.mnuItemNewRuleSet"),
                            OnNewRuleSet,
                            o => IsWriteMode),

                        new MenuItemModel(
                            "Id-OverviewView.mnuItemEditRuleSet",
                            ResHelper<FirewallResources>.Get("OverviewView.mnuItemEditRuleSet"),
                            OnEditRuleSet,
                            o => Settings != null && IsWriteMode)
                        {
                            Tag = "EditRuleSet"
                        }
                    });
            }
        }

        public override void Attach()
        {
            base.Attach();
            // Publishes the view menu after the base attach has run.
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.View, DefaultMenu));
        }

        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            // A null event is ignored and leaves the current selection state untouched.
            if (e == null) return;
            base.ApplyClientTreeSelection(e);
            TenantItems.ReplaceRange(CurrentTreeItem.ReadTenants());
            // Profile editing is allowed only for a selection on exactly one server with exactly
            // one tenant. Two servers, or one server with two tenants, gives false.
            EnableProfileChange = e.Param.ServerNames.Count == 1 && TenantItems.Count == 1;
            NotifyPropertyChanged("IsUnsupportedClientSelected", "IsLinuxClientSelected");
        }

        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            // A save prompt is set only when settings are loaded, the page is in write mode and a
            // diff exists between the stored and edited settings. Otherwise the message is
            // cleared, so a stale prompt never carries over.
            if (OldSettings != null
                && IsWriteMode
                && ObjectComparer.CreateDiff(OldSettings.Settings, Settings.Settings) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<res>.Get("Common.MsgTextSaveSettings");
            }
            else
            {
                _moduleService.ChangeModuleMessage = String.Empty;
            }
        }

        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                // Requests settings for the selected Windows nodes or unknown agents, with the
                // current client group as the selected item. The callback below fills the page
                // from the result.
                yield return _adminService.InvokeAsync<GetSettingsParam, FirewallOverviewData>(s => s.BeginGetFirewallSettings, s => s.EndGetFirewallSettings,
                    new GetSettingsParam
                    {
                        AllItems = CurrentTreeItem.SelectedWindowsNodesOrUnknownAgent.ToIDsParam(),
                        SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.ClientGroup).IDParam
                    }, result =>
                    {
                        // A null result or null settings leaves every list and value as it was.
                        if (result == null || result.Settings == null)
                            return;
                        ProfileItems.Clear();
                        OffsiteProfileItems.Clear();
                        // Profile lists stay empty when the selection spans more than one server.
                        // Otherwise they start with the autopilot entry, ID -1, followed by the
                        // server's profiles. The offsite list omits the current firewall profile
                        // but always keeps -1.
                        if (CurrentTreeItem.ServerNames == null || CurrentTreeItem.ServerNames.Count <= 1)
                        {
                            ProfileItems.Add(new ProfileItemData
                            {
                                ID = -1,
                                Name = ResHelper<FirewallResources>.Get("OverviewView.lblAutopilot")
                            });
                            ProfileItems.AddRange(result.ProfileItems);
                            OffsiteProfileItems.AddRange(ProfileItems.Where(profile=>profile.ID!=result.Settings.FirewallProfile || profile.ID ==-1));
                        }
                        OldSettings = result;
                        // The clone is what the view edits. Comparing it with OldSettings is what
                        // makes diffs and change detection work.
                        Settings = new FirewallSettingsViewModel(result.Settings.DeepClone());

                        ConflictingItems.ReplaceRange(result.ConflictingClients.Select(diff =>
                        {
                            // Each conflicting client is labelled with the alias configured for
                            // its server before being shown.
                            diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                            return diff;
                        }));
                        StatusText = result.SettingsApplied
                            ? ResHelper<res>.Get("Common.MsgSettingsAllApply")
                            : ResHelper<res>.Get("Common.MsgSettingsNotAllApply");

                        // These properties are computed from OldSettings and Settings, so they
                        // must be announced after both are replaced.
                        NotifyPropertyChanged("EnableOffsiteProfileChange", "FirewallProfile", "OffsiteProfile", "IsSettingsEnabled",
                            "IsEnableFirewallConflictVisible", "IsEnableOffsiteConfigChangeConflictVisible",
                            "IsEnableOffsiteConfigConflictVisible", "IsFirewallProfileConflictVisible", "IsOffsiteProfileConflictVisible",
                            "IsReportBlockedAppsConflictVisible", "IsUserMayDeactivateFirewallConflictVisible");
                    });
            }
            else
            {
                // With no valid selection, the page resets on the UI sync context to the -1
                // placeholder with no conflicts. ProfileItems and OffsiteProfileItems are not
                // cleared here.
                yield return _uiSync.Execute(() =>
                 {
                     OldSettings = null;
                     Settings = new FirewallSettingsViewModel(new FirewallSettings
                     {
                         FirewallProfile = -1,
                         OffsiteProfile = -1
                     });
                     ConflictingItems.Clear();
                     NotifyPropertyChanged("EnableOffsiteProfileChange", "FirewallProfile", "OffsiteProfile", "IsSettingsEnabled",
                         "IsEnableFirewallConflictVisible", "IsEnableOffsiteConfigChangeConflictVisible",
                         "IsEnableOffsiteConfigConflictVisible", "IsFirewallProfileConflictVisible", "IsOffsiteProfileConflictVisible",
                         "IsReportBlockedAppsConflictVisible", "IsUserMayDeactivateFirewallConflictVisible");
                 });
            }
        }

        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            // A single apply sends only the changed fields between OldSettings and Settings, so it
            // depends on an earlier successful refresh. Group and sibling applies send a full
            // clone of the edited settings.
            var diff = (applyType != ApplyType.Single)
                ? Settings.Settings.DeepClone()
                : ObjectComparer.CreateDiff(OldSettings.Settings, Settings.Settings);

            // No difference means nothing is sent and no refresh follows.
            if (diff == null)
                yield break;

            var param = new ApplySettingsByIDParam<FirewallSettings>
            {
                NetgroupIDs = applyType == ApplyType.AllSiblings
                    ? CurrentTreeItem.ClientSiblings.ToIDsParam()
                    : CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam(),
                PayLoad = diff,
                ApplyForGroup = applyType != ApplyType.Single
            };
            yield return _adminService.InvokeAsync(s => s.BeginApplyFirewallSettings, s => s.EndApplyFirewallSettings, param);
            // The refresh runs after the apply task, so the reload shows the server state that
            // includes the just-applied settings.
            yield return _adminService.InvokeAsync(RefreshTask(), () => { });
        }

        private void OnNewRuleSet(object obj)
        {
            // The flag passed with the rule-set module change is true here for a new rule set and
            // false in OnEditRuleSet.
            _messenger.Publish(new ModuleChangeEvent(FirewallModule.RuleSets, true));
        }

        private void OnEditRuleSet(object obj)
        {
            _messenger.Publish(new ModuleChangeEvent(FirewallModule.RuleSets, false));
        }
    }
}
