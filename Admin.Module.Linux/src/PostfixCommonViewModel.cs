/*
 * Loads the Postfix common settings for the selected tree nodes through the admin service, lets
 * the user edit them, and sends the changes back. RefreshTask stores the server result in
 * OldSettings and puts an editable deep clone of it in Settings. ApplyTask sends either the
 * difference between the two copies or a full clone, then runs RefreshTask again so both copies
 * match the server. SetChangeModuleMessage uses the same difference to decide whether to warn
 * about unsaved edits. The conflict flags are computed from OldSettings, so they must be
 * re-announced whenever it is replaced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels
{
    /// <summary>
    /// With NonShared creation, each import gets its own instance, so its settings state is not
    /// shared with other consumers.
    /// </summary>
    [Export(typeof(IPostfixCommonViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class PostfixCommonViewModel : ViewManageable, IPostfixCommonViewModel, IViewSave, IAttachable
    {
        private PostfixCommonSettingsViewModel _settings;

        [ImportingConstructor]
        public PostfixCommonViewModel(
            IMessenger messenger,
            IViewSaveProxy saveProxy,
            IUIVisualizerService uiVisualizer,
            IAdminServiceSettings serviceSettings,
            IUISyncContext uiSync,
            IAdminServiceProvider adminService,
            IModuleContextService moduleService,
            IAdminSettings settings) :
            base(messenger, saveProxy, uiVisualizer, serviceSettings, adminService, moduleService, settings, uiSync, new PostfixCommonView())
        {
            // Apply and Reject can run only in write mode; the group and apply-all commands have
            // predicates that return false, so they never become executable.
            ApplyCommand = new DelegateCommand(OnApply, o => IsWriteMode);
            ApplyClientForGroupCommand = new DelegateCommand(OnApplyGroup, o => false);
            ApplyAllCommand = new DelegateCommand(OnApplyAll, o => false);
            RejectCommand = new DelegateCommand(OnReject, o => IsWriteMode);
            View.DataContext = this;
        }

        #region Properties

        /// <summary>
        /// Holds the last result received from the server. It is null when nothing is loaded or the
        /// server returned no settings, which switches off diffing and hides every conflict marker.
        /// </summary>
        public GetPostfixCommonSettingsResult OldSettings
        {
            get => GetValue<GetPostfixCommonSettingsResult>();
            private set => SetValue(value);
        }

        /// <summary>
        /// Holds the editable copy. The setter raises a change only when the reference differs, so
        /// assigning the same wrapper again does not refresh bindings.
        /// </summary>
        public PostfixCommonSettingsViewModel Settings
        {
            get => _settings;
            set
            {
                if (_settings != value)
                {
                    _settings = value;
                    NotifyPropertyChanged("Settings");
                }
            }
        }

        public ICommand AllowCommand { get; private set; }

        public ICommand DenyCommand { get; private set; }

        /// <summary>
        /// RefreshTask uses this to choose between loading from the server and resetting to
        /// defaults.
        /// </summary>
        protected override bool IsSelectionValid => CurrentTreeItem.SelectedPostfixNodes.Any();

        #region Conflicts Properties

        /// <summary>
        /// Each conflict flag is true only when OldSettings exists, the server marked that field as
        /// conflicting across the selection, and conflicting items are shown.
        /// </summary>
        public bool IsAntiVirusActionConflictVisible
        {
            get { return OldSettings != null && OldSettings.AntiVirusActionConflict && IsConflictingItemsVisible; }
        }

        public bool IsAntiVirusBodyConflictVisible
        {
            get { return OldSettings != null && OldSettings.AntiVirusBodyConflict && IsConflictingItemsVisible; }
        }

        public bool IsAntiVirusSubjectConflictVisible
        {
            get { return OldSettings != null && OldSettings.AntiVirusSubjectConflict && IsConflictingItemsVisible; }
        }

        public bool IsEnableAntiVirusConflictVisible
        {
            get { return OldSettings != null && OldSettings.EnableAntiVirusConflict && IsConflictingItemsVisible; }
        }

        #endregion

        #endregion

        /// <summary>
        /// The prompt is set only when there are real unsaved edits, meaning write mode, loaded
        /// OldSettings and a non-null diff. Otherwise the message is an empty string.
        /// </summary>
        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            if (OldSettings != null && IsWriteMode &&
                ObjectComparer.CreateDiff(OldSettings.Settings, Settings.Settings) != null)
            {
                _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
            }
            else
            {
                _moduleService.ChangeModuleMessage = string.Empty;
            }
        }

        protected override IEnumerable<Task> ApplyTask(ApplyType applyType, IDsParam netgroupIDs = null)
        {
            PostfixCommonSettings newSettings;
            // A Default apply with loaded settings sends only the changed fields. Group or all
            // applies, or a missing OldSettings, send a full clone so every target receives all
            // values.
            if (applyType == ApplyType.Default && OldSettings != null)
            {
                newSettings = ObjectComparer.CreateDiff(OldSettings.Settings, Settings.Settings);
            }
            else
            {
                newSettings = Settings.Settings.DeepClone();
            }

            // A null diff means nothing changed, so the sequence ends without any call to the
            // server.
            if (newSettings == null)
            {
                yield break;
            }

            // A Group apply targets the client siblings of the current tree item; any other type
            // targets the selected Postfix nodes.
            var param = new ApplySettingsByIDParam<PostfixCommonSettings>
            {
                NetgroupIDs = applyType == ApplyType.Group
                    ? CurrentTreeItem.ClientSiblings.ToIDsParam()
                    : CurrentTreeItem.SelectedPostfixNodes.ToIDsParam(),
                PayLoad = newSettings,
                ApplyForGroup = applyType != ApplyType.Default
            };

            // The apply task is yielded before the refresh, so the reload reflects the values that
            // were just saved.
            yield return _adminService.InvokeAsync(s => s.BeginApplyPostfixCommonSettings, s => s.EndApplyPostfixCommonSettings, param);

            yield return _adminService.InvokeAsync(RefreshTask(), () => { });
        }

        protected override IEnumerable<Task> RefreshTask()
        {
            if (IsSelectionValid)
            {
                // Only selected clients whose type lies on the Postfix path are queried;
                // SelectedItem identifies the current node.
                yield return
                    _adminService.InvokeAsync<GetSettingsParam, GetPostfixCommonSettingsResult>(
                        s => s.BeginGetPostfixCommonSettings, s => s.EndGetPostfixCommonSettings, new GetSettingsParam
                        {
                            AllItems =
                                CurrentTreeItem.SelectedClientTreeItems
                                    .Where(c => c.Type.IsOnPostfixPath()).ToIDsParam(),
                            SelectedItem = CurrentTreeItem.Current.IDParam
                        }
                        , settings =>
                        {
                            if (settings.Settings != null)
                            {
                                // The deep clone keeps edits away from OldSettings.Settings.
                                // Without it, every diff would come out empty and nothing would be
                                // saved.
                                Settings = new PostfixCommonSettingsViewModel(settings.Settings.DeepClone());
                                OldSettings = settings;
                            }
                            else
                            {
                                // With no server settings, defaults are shown and OldSettings is
                                // null. A later Default apply then sends the full default clone.
                                Settings =
                                    new PostfixCommonSettingsViewModel(
                                        PostfixCommonSettings.GetDefault());
                                OldSettings = null;
                            }

                            if (settings.ConflictingClients != null)
                            {
                                ConflictingItems.ReplaceRange(settings.ConflictingClients.Select(diff =>
                                {
                                    // Each conflicting client gets a display alias looked up from
                                    // its server name before it is added.
                                    diff.Alias = _adminSettings.GetServerAlias(diff.ServerName);
                                    return diff;
                                }));
                            }
                            else
                            {
                                ConflictingItems.Clear();
                            }

                            // The conflict flags are computed getters with no backing change
                            // notification, so they must be raised by hand after OldSettings
                            // changes.
                            NotifyPropertyChanged("IsSettingsEnabled",
                                "IsAntiVirusActionConflictVisible",
                                "IsAntiVirusBodyConflictVisible",
                                "IsAntiVirusSubjectConflictVisible",
                                "IsEnableAntiVirusConflictVisible");
                        }
                        );
            }
            else
            {
                // With no valid selection, all state resets to defaults on the UI sync context,
                // and the same flags are re-announced.
                yield return _uiSync.Execute(() =>
                {
                    OldSettings = null;
                    Settings = new PostfixCommonSettingsViewModel(PostfixCommonSettings.GetDefault());
                    ConflictingItems.Clear();
                    NotifyPropertyChanged("IsSettingsEnabled", "IsAntiVirusActionConflictVisible", "IsAntiVirusBodyConflictVisible", "IsAntiVirusSubjectConflictVisible", "IsEnableAntiVirusConflictVisible");
                });
            }
        }
    }
}
