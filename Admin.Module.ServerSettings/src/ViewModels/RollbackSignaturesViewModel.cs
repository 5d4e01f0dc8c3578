/*
 * Edits engine rollback settings for one server. RefreshTask loads the settings from the first
 * selected, connected server, keeps a deep-cloned snapshot in _oldSettings and wraps the live copy
 * in Settings. ApplyTask refuses to send when some engine has no enabled version; otherwise it
 * sends either the full settings or only the diff against the snapshot, then takes a new snapshot.
 * The same snapshot drives the unsaved-changes prompt in SetChangeModuleMessage, and with no
 * connected server the view falls back to default settings and a null snapshot.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
    using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    /// <summary>
    /// NonShared makes MEF create a separate instance, and so a separate snapshot, for each import.
    /// </summary>
    [Export(typeof(IRollbackSignaturesViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RollbackSignaturesViewModel : ViewManageable, IRollbackSignaturesViewModel
    {
        /// <summary>
        /// Last state known to match the server. It is null when no server is loaded, which
        /// suppresses the unsaved-changes prompt.
        /// </summary>
        private RollbackSettings _oldSettings;

        public RollbackSettingsViewModel Settings
        {
            get => base.GetValue("Settings", new RollbackSettingsViewModel(RollbackSettings.GetDefaults(), base._adminSettings));
            set => base.SetValue("Settings", value);
        }

        public RollbackItemViewModel SelectedEngine
        {
            get => base.GetValue<RollbackItemViewModel>("SelectedEngine");
            set => base.SetValue("SelectedEngine", value);
        }

        public bool IsMasterAdmin { get; private set; }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so any Server node is valid, but an AdminGroupServer
        /// node is valid only with exactly one server name; one with two names is rejected.
        /// </summary>
        protected override bool IsSelectionValid => base.CurrentTreeItem.Current.Type == NetgroupType.Server || base.CurrentTreeItem.Current.Type == NetgroupType.AdminGroupServer && base.CurrentTreeItem.ServerNames.Count == 1;

        [ImportingConstructor]
        public RollbackSignaturesViewModel(IMessenger messenger, IViewSaveProxy saveProxy, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new RollbackSignaturesView())
        {
            base.ApplyCommand = new DelegateCommand(base.OnApply, (object o) => IsWriteMode);
            // The group and apply-all commands can never run; Apply and Reject are enabled only in
            // write mode.
            base.ApplyClientForGroupCommand = new DelegateCommand(base.OnApplyGroup, (object o) => false);
            base.ApplyAllCommand = new DelegateCommand(base.OnApplyAll, (object o) => false);
            base.RejectCommand = new DelegateCommand(OnReject, (object o) => IsWriteMode);
            IsMasterAdmin = settings.IsMasterAdmin;
            base.View.DataContext = this;
        }

        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            // Cleared first so a message from an earlier call never lingers. A non-null result
            // from CreateDiff means something changed since the snapshot.
            base._moduleService.ChangeModuleMessage = string.Empty;
            if (_oldSettings != null && IsWriteMode && ObjectComparer.CreateDiff(_oldSettings, Settings.Settings) != null)
            {
                base._moduleService.ChangeModuleMessage = ResHelper<Controls.Resources.Res>.Get("Common.MsgTextSaveSettings");
            }
        }

        protected override IEnumerable<Task> RefreshTask()
        {
            if (base.SelectedAndConnectedServers.Any())
            {
                yield return base._adminService.InvokeAsync((IAdminServiceAsync b) => b.BeginGetRollbackSettings, (IAdminServiceAsync e) => e.EndGetRollbackSettings, base.SelectedAndConnectedServers.First(), delegate (RollbackSettings r)
                {
                    if (r != null)
                    {
                        // Cloned before wrapping so edits made through Settings leave the snapshot
                        // untouched and CreateDiff can detect them. A null result keeps the
                        // previous settings and snapshot.
                        _oldSettings = r.DeepClone();
                        Settings = new RollbackSettingsViewModel(r, base._adminSettings);
                        if (Settings.RollbackItems.Any())
                        {
                            // With no engines, SelectedEngine keeps whatever value it had before.
                            SelectedEngine = Settings.RollbackItems.First();
                        }
                    }
                });
            }
            else
            {
                // The reset goes through _uiSync: it replaces Settings with defaults, drops the
                // snapshot so no save prompt appears, and clears ConflictingItems.
                yield return base._uiSync.Execute(delegate
                {
                    _oldSettings = null;
                    Settings = new RollbackSettingsViewModel(RollbackSettings.GetDefaults(), base._adminSettings);
                    base.ConflictingItems.Clear();
                });
            }
        }

        /// <summary>
        /// Returns true as soon as one rollback item has every version with Invalid not false; the
        /// loop never resets the result to false. An item with no versions also counts, since All
        /// is true on an empty sequence. Example: items A (invalid, invalid) and B (valid) give
        /// true because of A. Null settings give false.
        /// </summary>
        private bool AreAllDissabled(RollbackSettings settings)
        {
            bool result = false;
            if (settings != null)
            {
                foreach (RollbackItem rollbackItem in settings.RollbackItems)
                {
                    if (rollbackItem.Items.All((RollbackVersionItem x) => x.Invalid != false))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            // Shows the warning and ends the task without sending anything.
            if (AreAllDissabled(Settings.Settings))
            {
                yield return base._uiVisualizer.ShowWarning(ResHelper<Res>.Get("RollbackSigDialog.msgRollbackMinimumOneMustBeEnabled"), null, null);
                yield break;
            }
            // ApplyDiff sends just the diff against the snapshot; the other apply types send the full
            // settings. A null diff means no change, so nothing is sent.
            RollbackSettings settingsToSend = (applyType != ApplyType.ApplyDiff) ? Settings.Settings : ObjectComparer.CreateDiff(_oldSettings, Settings.Settings);
            if (settingsToSend != null)
            {
                yield return base._adminService.InvokeAsync((IAdminServiceAsync b) => b.BeginSetEngineRollbackSettings, (IAdminServiceAsync e) => e.EndSetEngineRollbackSettings, new ItemPair<string, RollbackSettings>(base.CurrentTreeItem.ServerNames.First(), settingsToSend), delegate
                {
                    // The new snapshot is taken from the current Settings when the call completes,
                    // so the next diff and save prompt compare against that state.
                    _oldSettings = Settings.Settings.DeepClone();
                });
            }
        }
    }
}
