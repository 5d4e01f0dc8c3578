/*
 * Lets the user edit update-server settings, including authentication and proxy, for the server
 * item selected in the client tree. RefreshTask loads settings from the selected servers that are
 * connected. It keeps a deep-cloned copy in _oldSettings as the baseline, while the user's edits
 * go into Settings. ApplyTask validates, then sends either the whole settings object or only its
 * difference from the baseline, and then publishes refresh events. SetChangeModuleMessage compares
 * the baseline with the current settings to decide whether leaving the page should prompt for
 * saving. Proxy settings are edited in a separate dialog that writes its result back into
 * Settings.UpdateAuthSettings.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    /// <summary>
    /// NonShared creation gives every import its own instance, so each instance keeps its own
    /// baseline and settings.
    /// </summary>
    [Export(typeof(IUpdateServerSettingsViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class UpdateServerSettingsViewModel : ViewManageable, IUpdateServerSettingsViewModel, IViewSave, IAttachable
    {
        #region Commands

        public System.Windows.Input.ICommand EditProxySettingsCommand { get; }

        #endregion

        public UpdateAuthSettingsViewModel Settings
        {
            get => GetValue<UpdateAuthSettingsViewModel>();
            set => SetValue(value);
        }

        public UpdateRegion[] UpdateRegions { get; }

        /// <summary>
        /// The page applies only to these three netgroup types; any other selected item type is not
        /// a valid selection.
        /// </summary>
        protected override bool IsSelectionValid =>
                 CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.SecWeb
              || CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.SecMms
              || CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.AdminGroupServer;
        public bool IsSecMmsSelected => CurrentTreeItem.Current.Type == TabNetgroup.NetgroupType.SecMms;
        /// <summary>
        /// Checks the capability only against the server name of the current tree item.
        /// </summary>
        public bool HasMigrationLicense => _serviceSettings.HasCapabilities(CurrentTreeItem.Current.ServerName, Capabilities.PremiumProxyServices);
        /// <summary>
        /// Baseline snapshot of the last loaded or applied settings; it is null before the first
        /// load and whenever no selected server is connected.
        /// </summary>
        private UpdateServerSettings _oldSettings;

        [ImportingConstructor]
        public UpdateServerSettingsViewModel(IMessenger messenger, IViewSaveProxy saveProxy, UIVisualizerService.IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IUISyncContext uiSync, IAdminServiceProvider adminService, IModuleContextService moduleService, IAdminSettings settings)
            : base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new Views.UpdateServerSettingsView())
        {
            // Per-group and apply-to-all are never enabled on this page; Apply and Reject follow
            // write mode.
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => false);
            ApplyAllCommand = new DelegateCommand(OnApplyAll, o => false);
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
            EditProxySettingsCommand = new DelegateCommand(OnEditProxySettings);
            // Lists every UpdateRegion enum value for binding.
            UpdateRegions = (UpdateRegion[])Enum.GetValues(typeof(UpdateRegion));
            // Defaults are shown until RefreshTask replaces them.
            Settings = new UpdateAuthSettingsViewModel(UpdateServerSettings.GetDefaults());
            View.DataContext = this;
        }

        /// <summary>
        /// The message is cleared first so an earlier prompt does not linger; it is set again only
        /// in write mode, with a baseline present and a non-null diff between baseline and current
        /// settings.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            _moduleService.ChangeModuleMessage = string.Empty;
            if (_oldSettings != null && IsWriteMode)
            {
                if (ObjectComparer.CreateDiff(_oldSettings, Settings.UpdateAuthSettings) != null)
                {
                    _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
                }
            }
        }

        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            base.ApplyClientTreeSelection(e);
            // These properties are computed from CurrentTreeItem and have no setters, so a
            // selection change must raise their notifications explicitly.
            NotifyPropertyChanged(nameof(IsWriteMode));
            NotifyPropertyChanged(nameof(IsSecMmsSelected));
            NotifyPropertyChanged(nameof(HasMigrationLicense));
        }

        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            var continueTask = false;
            // Validation runs through _uiSync and sets the captured flag; if it fails, the
            // sequence ends here and nothing is sent or refreshed.
            yield return _uiSync.Execute(() => continueTask = Settings.IsValid());
            if (!continueTask) yield break;

            object diff = null;
            // A full apply sends the whole settings object, while ApplyDiff sends only the
            // difference from the baseline. A null diff skips the service call, but the refresh
            // events below still run.
            if (applyType != ApplyType.ApplyDiff) diff = Settings.UpdateAuthSettings;
            else diff = ObjectComparer.CreateDiff(_oldSettings, Settings.UpdateAuthSettings);

            if (diff != null)
            {
                var settings = diff as UpdateServerSettings;
                if (settings.ProxySettings != null)
                {
                    // The secondary flag is copied from the current settings, so the sent object
                    // carries the current value whatever the diff contains for it.
                    settings.ProxySettings.IsSecondaryMms = Settings.UpdateAuthSettings.ProxySettings.IsSecondaryMms;
                }

                // The last callback re-baselines _oldSettings with a deep clone of the current
                // settings, so later edits in Settings do not change the baseline and the next
                // diff starts from what was sent.
                yield return _adminService.InvokeAsync(service => service.BeginApplyUpdateServerSettings,
                                                       service => service.EndApplyUpdateServerSettings,
                                                       new ServerSettingsContainer<UpdateServerSettings>
                {
                    ServerNames = CurrentTreeItem.ServerNames,
                    Param = settings,
                },
                 () => _oldSettings = Settings.UpdateAuthSettings.DeepClone());
            }

            // Both events are published through _uiSync after the apply step, whether or not
            // anything was sent: a connectivity re-check and a client tree reload.
            yield return _uiSync.Execute(RefreshRefreshCheckConnectivityEvent);
            yield return _uiSync.Execute(RefreshCryptedLoginData);
        }

        private void OnEditProxySettings(object obj)
        {
            // Init hands the dialog the current proxy settings; Click decides the dialog's result.
            _uiVisualizer.ShowDialogModel<IProxySettingsDialogViewModel>(this, new UIVisualizerService.DialogOptions
            {
                Title = ResHelper<Res>.Get("ServerProxyDialog.lblDlgTitel"),
                Init = (o) => (o as IProxySettingsDialogViewModel)?.Init(Settings.UpdateAuthSettings.ProxySettings),
                Click = (o, b) =>
                {
                    if (b.IsCommit())
                    {
                        // On a commit, failed validation returns false; any other click, or a
                        // valid commit, returns true.
                        if ((o as ProxySettingsDialogViewModel)?.IsValid() == false)
                        {
                            return false;
                        }
                        // Replaces the whole proxy object; if the dialog is not a
                        // ProxySettingsDialogViewModel, the proxy settings become null.
                        Settings.UpdateAuthSettings.ProxySettings = (o as ProxySettingsDialogViewModel)?.SettingsUpdateProxy;
                        if (Settings.UpdateAuthSettings.ProxySettings != null)
                        {
                            // The secondary flag always follows the current tree selection, not
                            // the dialog.
                            Settings.UpdateAuthSettings.ProxySettings.IsSecondaryMms = IsSecMmsSelected;
                        }
                    }

                    return true;
                }
            });
        }

        protected override IEnumerable<Task> RefreshTask()
        {
            // Only selected servers that are also connected are queried. For example, selected {A,
            // B} and connected {B, C} give {B}.
            var connectedServerNames = CurrentTreeItem.ServerNames.Intersect(_serviceSettings.ConnectedServers).ToList();
            if (connectedServerNames.Any())
            {
                // The SecMms selection is passed as the request parameter. A null result leaves
                // both Settings and the baseline unchanged.
                yield return _adminService.InvokeAsync(service => service.BeginGetUpdateServerSettings,
                                                       service => service.EndGetUpdateServerSettings,
                                                       new ServerSettingsContainer<bool>() { ServerNames = connectedServerNames, Param = IsSecMmsSelected },
                                                       (UpdateServerSettings r) =>
                                                       {
                                                           if (r != null)
                                                           {
                                                               _oldSettings = r.DeepClone();
                                                               Settings = new UpdateAuthSettingsViewModel(r);
                                                           }
                                                       });
            }
            else
            {
                // With no connected server, Settings returns to defaults and the baseline is
                // cleared, so SetChangeModuleMessage sets no prompt.
                yield return _uiSync.Execute(() =>
                {
                    _oldSettings = null;
                    Settings = new UpdateAuthSettingsViewModel(UpdateServerSettings.GetDefaults());
                    ConflictingItems.Clear();
                });
            }
        }

        private void RefreshCryptedLoginData()
        {
            _messenger.Publish(new ClientTreeReloadEvent(true));
        }

        private void RefreshRefreshCheckConnectivityEvent()
        {
            _messenger.Publish(new RefreshCheckConnectivityEvent());
        }
    }
}
