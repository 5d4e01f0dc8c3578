/*
 * Loads, edits and applies anti-spam settings for the Windows, Linux and Mac nodes selected in the
 * client tree. A selection change first updates the Linux flags and then passes the event to the
 * base class. RefreshTask does one of two things. With nodes selected, it asks the admin service
 * for their settings and stores the result as OldSettings, with an editable copy in Settings. With
 * no selection, it resets to defaults. ApplyTask sends either the whole edited settings or only
 * their difference from OldSettings.Settings, then runs RefreshTask again. OldSettings is also the
 * baseline that SetChangeModuleMessage compares against to warn about unsaved edits.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views;
using Extensions = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.Extensions;
using NetgroupType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;
using SettingsRes = Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources.Res;
using CommonRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// NonShared creation gives each import its own instance, with its own view and settings state.
    /// </summary>
    [Export(typeof(IAntiSpamViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class AntiSpamViewModel : ViewManageable, IAntiSpamViewModel, IAttachable
    {
        public ICommand UIUpdateSettingsCommand { get; }
        public bool IsUnsupportedClientSelected
        {
            get { return GetValue("IsUnsupportedClientSelected", false); }
            private set { SetValue("IsUnsupportedClientSelected", value); }
        }
        public bool IsLinuxClientSelected
        {
            get { return GetValue("IsLinuxClientSelected", false); }
            private set { SetValue("IsLinuxClientSelected", value); }
        }
        public bool IsOnlyLinuxClientSelected
        {
            get { return GetValue("IsOnlyLinuxClientSelected", false); }
            private set { SetValue("IsOnlyLinuxClientSelected", value); }
        }

        protected override bool IsSelectionValid
        {
            get
            {
                // True only if at least one selected node is not an AndroidPropsGroup and the
                // current item is not a Lima agent. For example, a selection made only of an
                // AndroidPropsGroup gives false.
                return CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any(item => !(item.Type == NetgroupType.AndroidPropsGroup)) && !IsOnlyLinuxClientSelected;
            }
        }
        public string StatusText
        {
            get { return GetValue("StatusText", string.Empty); }
            private set { SetValue("StatusText", value); }
        }
        public bool IsDefaultMode 
        { 
            // True only when the current item can have children and exactly one node is selected;
            // two selected nodes give false.
            get { return CurrentTreeItem != null && CurrentTreeItem.Current.Type.CanHaveChildren() && CurrentTreeItem.SelectedWindowsLinuxMacNodes.Count() == 1; }
        }
        public bool IsEnabledGroupConflictVisible
        { 
            // All three conflict flags stay false until a refresh has stored OldSettings, and also
            // while conflicting items are hidden.
            get { return OldSettings != null && OldSettings.EnabledGroupConflict && IsConflictingItemsVisible; }
        }
        public bool IsPossibleSpamPrefixGroupConflictVisible
        { 
            get { return OldSettings != null && OldSettings.PossibleSpamPrefixGroupConflict && IsConflictingItemsVisible; }
        }
        public bool IsSpamPrefixGroupConflictVisible
        { 
            get { return OldSettings != null && OldSettings.SpamPrefixGroupConflict && IsConflictingItemsVisible; }
        }

        /// <summary>
        /// Last result returned by the server, and the baseline for diffs and the unsaved-change
        /// check; it is null after a refresh with no selection.
        /// </summary>
        public GetAntiSpamSettingsResult OldSettings 
        { 
            get { return GetValue<GetAntiSpamSettingsResult>("OldSettings"); }
            private set { SetValue("OldSettings", value); }
        }
        public AntiSpamSettingsItemViewModel Settings
        {
            get { return GetValue<AntiSpamSettingsItemViewModel>("Settings"); }
            set { SetValue("Settings", value); }
        }

        [ImportingConstructor]
        public AntiSpamViewModel(IMessenger messenger, IViewSaveProxy saveProxy, Infrastructure.Services.UIVisualizerService.IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new AntiSpamView())
        {
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            // Per-group apply is offered only when the current item is an agent; ApplyAll below is
            // offered only when it is not.
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => IsWriteMode && CurrentTreeItem.Current.Type.IsAgent());
            ApplyAllCommand = new DelegateCommand(OnApplyAll, o => IsWriteMode && !CurrentTreeItem.Current.Type.IsAgent());
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
            UIUpdateSettingsCommand = new DelegateCommand(UIUpdateSettings);

            // Gives bindings a non-null settings object before the first refresh replaces it.
            Settings = new AntiSpamSettingsItemViewModel(new AntiSpamSettings());

            View.DataContext = this;
        }



        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            // Cleared first so a message from an earlier check does not linger. It is set again
            // only when settings were loaded, writing is allowed and CreateDiff finds a change.
            _moduleService.ChangeModuleMessage = string.Empty;
            if (OldSettings != null && IsWriteMode && ObjectComparer.CreateDiff(OldSettings.Settings, Settings.AntiSpamSettings) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<SettingsRes>.Get("AntiSpamView.MsgTextSaveClientSettings");
            }
        }

        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            if (e == null) return;

            // Any selected Lima agent sets the Linux flag, while the "only Linux" flag looks just
            // at the current item, which IsSelectionValid also reads.
            IsLinuxClientSelected = e.Param.SelectedClientTreeItems.Any(client => client.Type.IsLimaAgent());
            IsOnlyLinuxClientSelected = e.Param.Current.Type.IsLimaAgent();
            base.ApplyClientTreeSelection(e);
            // IsDefaultMode is computed rather than stored, so bindings must be told explicitly
            // that the selection changed it.
            NotifyPropertyChanged(nameof(IsDefaultMode), nameof(IsWriteMode));
        }

        protected override IEnumerable<Task> RefreshTask()
        {
            if (CurrentTreeItem.SelectedWindowsLinuxMacNodes.Any())
            {
                // All selected nodes are sent, together with the current Windows-group item as
                // SelectedItem. A null response leaves the previous state untouched.
                yield return _adminService.InvokeAsync<GetSettingsParam, GetAntiSpamSettingsResult>(s => s.BeginGetAntiSpamSettings, s => s.EndGetAntiSpamSettings,
                    new GetSettingsParam
                    {
                        AllItems = CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam(),
                        SelectedItem = CurrentTreeItem.GetCurrent(NetgroupType.WindowsGroup).IDParam,
                    }, r =>
                    {
                    if (r != null)
                    {
                        OldSettings = r;
                        // The editable settings are built from the response while OldSettings
                        // keeps the response itself as the diff baseline.
                        Settings = new AntiSpamSettingsItemViewModel(new AntiSpamSettings(r.Settings));
                        ConflictingItems.ReplaceRange(r.ConflictingClients.Select(diff =>
                        {
                            // Each conflicting entry is changed in place to carry the alias
                            // configured for its server before the collection is filled.
                            diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                            return diff;
                        }));
                        // Status text reports whether the server says the settings were applied to
                        // every item.
                        StatusText = r.SettingsApplied ? ResHelper<CommonRes>.Get("Common.MsgSettingsAllApply") : ResHelper<CommonRes>.Get("Common.MsgSettingsNotAllApply");
                        // These properties depend on OldSettings and on conflict visibility, so
                        // they are raised together after the new data is in place.
                        NotifyPropertyChanged(
                            nameof(IsSettingsEnabled),
                            nameof(IsEnabledGroupConflictVisible),
                            nameof(IsPossibleSpamPrefixGroupConflictVisible),
                            nameof(IsSpamPrefixGroupConflictVisible));
                    }
                });
            }
            else
            {
                yield return _uiSync.Execute(() =>
                {
                    // A null OldSettings turns off the conflict flags and the unsaved-change
                    // message.
                    OldSettings = null;
                    Settings = new AntiSpamSettingsItemViewModel(AntiSpamSettings.GetDefault());
                    ConflictingItems.Clear();
                    NotifyPropertyChanged(nameof(IsSettingsEnabled), nameof(IsEnabledGroupConflictVisible), nameof(IsPossibleSpamPrefixGroupConflictVisible), nameof(IsSpamPrefixGroupConflictVisible));
                });
            }
        }

        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            // ApplyDiff sends only the changed values and needs OldSettings to be loaded; every
            // other type sends the full edited settings. When the diff is null, nothing is sent
            // and no refresh happens.
            var newSettings = applyType != ApplyType.ApplyDiff ? Settings.AntiSpamSettings : ObjectComparer.CreateDiff(OldSettings.Settings, Settings.AntiSpamSettings);
            if (newSettings != null)
            {
                yield return _adminService.InvokeAsync(s => s.BeginApplyAntiSpamSettings, s => s.EndApplyAntiSpamSettings, new NetgroupIDSettingsContainer<AntiSpamSettings>
                {
                    NetgroupIDs = netgroupIDs ?? (applyType == ApplyType.ApplyClientForGroup ? CurrentTreeItem.ClientSiblings.ToIDsParam() : CurrentTreeItem.SelectedWindowsLinuxMacNodes.ToIDsParam()),
                    Param = newSettings
                });
                // Reloads after applying, so OldSettings and the status match what the server now
                // holds.
                yield return _adminService.InvokeAsync(RefreshTask(), () => { });
            }
        }
        private void UIUpdateSettings(object obj)
        {
            // Raises a change notification under the name "settingsextended" for whatever is bound
            // to it.
            NotifyPropertyChanged("settingsextended");
        }

    }
}
