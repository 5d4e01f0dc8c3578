/*
 * Backs the clean-up settings view for the selected servers. RefreshTask loads the settings from
 * the selected and connected servers. It keeps a separate baseline copy in _oldSettings next to
 * the editable Settings wrapper. ApplyTask and SetChangeModuleMessage both compare the baseline
 * with the current edits. A load must therefore set the baseline before the change prompt or a
 * diff-based apply can have any effect, and a successful apply resets the baseline.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    [Export(typeof(ICleanUpSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class CleanUpSettingsViewModel : ViewManageable, ICleanUpSettingsViewModel
    {
        /// <summary>
        /// Baseline for change detection. It is null until a load returns a non-null result, and
        /// null again when nothing is selected. While it is null, SetChangeModuleMessage never
        /// raises a prompt.
        /// </summary>
        private ServerSettingsCleanUpItem _oldSettings;

        protected override bool IsSelectionValid
        {
            // Only group nodes and admin-group-server nodes count as a valid selection for this
            // view.
            get { return CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.Group || CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.AdminGroupServer; }
        }

        public bool IsExchangeMode
        {
            get
            {
                // Returns false without a tree item. Because All is true on an empty sequence, an
                // item with no server names yields true.
                return CurrentTreeItem != null && CurrentTreeItem.ServerNames.All(server => _serviceSettings.IsExchangeOnly(server));
            }
        }

        public ServerSettingsCleanUpItemViewModel Settings
        {
            get { return GetValue<ServerSettingsCleanUpItemViewModel>("Settings"); }
            set { SetValue("Settings", value); }
        }


        [ImportingConstructor]
        public CleanUpSettingsViewModel(IMessenger messenger, IViewSaveProxy saveProxy, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new CleanUpSettingsView())
        {
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            // The group apply command and the apply-all command have can-execute delegates that
            // are always false, so they never enable.
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => false);
            ApplyAllCommand = new DelegateCommand(OnApplyAll, o => false);
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);

            // An empty placeholder, so the view has something to bind to before the first refresh.
            Settings = new ServerSettingsCleanUpItemViewModel(new ServerSettingsCleanUpItem());

            View.DataContext = this;
        }

        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            // Cleared first, so a prompt from an earlier check does not survive when nothing has
            // changed.
            _moduleService.ChangeModuleMessage = string.Empty;
            if (_oldSettings != null && IsWriteMode)
            {
                // A null diff is treated as no change.
                if (ObjectComparer.CreateDiff(_oldSettings, Settings.Settings) != null)
                {
                    _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
                }
            }
        }

        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            base.ApplyClientTreeSelection(e);
            // IsWriteMode can change with the selection, and the Apply and Reject commands depend
            // on it, so the bindings are told to re-read it.
            NotifyPropertyChanged("IsWriteMode");
        }


        protected override System.Collections.Generic.IEnumerable<Task> RefreshTask()
        {
            if (SelectedAndConnectedServers.Any())
            {
                yield return _adminService.InvokeAsync<System.Collections.Generic.List<string>, ServerSettingsCleanUpItem>
                            (s => s.BeginGetCleanUpSettings,
                             s => s.EndGetCleanUpSettings,
                             SelectedAndConnectedServers,
                             r =>
                             {
                                 // A null result leaves both the baseline and the edited settings
                                 // as they were.
                                 if (r != null)
                                 {
                                     // The baseline is a separate instance built from the result,
                                     // while the view model wraps the result itself. Edits then
                                     // show up as a diff against the baseline.
                                     _oldSettings = new ServerSettingsCleanUpItem(r);
                                     Settings = new ServerSettingsCleanUpItemViewModel(r);
                                 }
                             });
            }
            else
            {
                // With no connected selection, the view is reset on the UI context. The null
                // baseline also switches off the save prompt.
                yield return _uiSync.Execute(() =>
                {
                    _oldSettings = null;
                    Settings = new ServerSettingsCleanUpItemViewModel(new ServerSettingsCleanUpItem());
                    ConflictingItems.Clear();
                });
            }
        }


        protected override System.Collections.Generic.IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            object param = null;
            if (applyType == ApplyType.ApplyDiff)
            {
                // In diff mode only the changed values are sent. A null diff means no call is
                // made.
                param = ObjectComparer.CreateDiff(_oldSettings, Settings.Settings);
            }
            else
            {
                param = Settings.Settings;
            }

            // When param is null, the method yields no task, so nothing is sent and the baseline
            // stays the same.
            if (param != null)
            {

                // The target is every server on the current tree item, not only the connected ones
                // used by RefreshTask.
                yield return _adminService.InvokeAsync
                      (s => s.BeginApplyCleanUpSettings,
                       s => s.EndApplyCleanUpSettings,
                       new ServerSettingsContainer<ServerSettingsCleanUpItem>
                       {
                           ServerNames = CurrentTreeItem.ServerNames,
                           Param = param as ServerSettingsCleanUpItem
                       },
                       () =>
                       {
                           // After a successful apply, the baseline becomes a copy of the applied
                           // edits. Later diffs and prompts are then measured against what was
                           // sent.
                           _oldSettings = new ServerSettingsCleanUpItem(Settings.Settings);
                       });
            }
        }
    }
}
