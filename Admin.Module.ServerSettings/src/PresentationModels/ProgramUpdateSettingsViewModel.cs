/*
 * Backs the stepwise program update settings screen. It loads the settings from the servers
 * selected in the client tree, lets the user edit them and pick first-stage clients in an embedded
 * client selector, and applies them back. RefreshTask fills both Settings and a separate baseline
 * copy, _oldSettings. ApplyTask and SetChangeModuleMessage compare the edited Settings against
 * that baseline, either to send only the changes or to warn about unsaved edits. Checked clients
 * are copied from the selector into Settings.FirstStageClients just before each comparison or
 * apply, but only when exactly one server is selected and the selector is not busy.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Controls;

    using Database.Infrastructure;
    using Controls.Helpers;
    using Controls.Resources;
    using Controls.ViewModels;
    using Database.Infrastructure.Netgroups;

    using Infrastructure;
    using Infrastructure.Events;
    using Infrastructure.Models;
    using Infrastructure.Services;
    using Infrastructure.Services.UIVisualizerService;
    using Infrastructure.UiComposition;

    using Server.Infrastructure.Models;
    using static Server.Infrastructure.Models.TabNetgroup;

    using Database.Infrastructure.Helper;

    using ViewModels;

    using Views;

    [Export(typeof(IProgramUpdateSettingsViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class ProgramUpdateSettingsViewModel : ViewManageable, IProgramUpdateSettingsViewModel
    {
        #region Fields

        /// <summary>
        /// Baseline copy of the last loaded or applied settings. It is null until a load succeeds,
        /// and is set back to null when the selection has no servers, which turns off the
        /// unsaved-changes prompt.
        /// </summary>
        private StepwiseUpdateSettingsItem _oldSettings;

        #endregion

        #region Constructors and Destructors

        [ImportingConstructor]
        public ProgramUpdateSettingsViewModel(
            IMessenger messenger, 
            IViewSaveProxy saveProxy, 
            IUIVisualizerService uiVisualizer, 
            IAdminServiceSettings serviceSettings, 
            IUISyncContext uiSync, 
            IAdminServiceProvider adminService, 
            IModuleContextService moduleService, 
            IAdminSettings settings, 
            IClientSelectorViewModel csViewModel)
            : base(
                 messenger, 
                 saveProxy, 
                 uiVisualizer, 
                 serviceSettings, 
                 adminService, 
                 moduleService, 
                 settings, 
                 uiSync, 
                 new ProgramUpdateSettingsView())
        {
            this.ClientSelector = csViewModel as ClientSelectorViewModel;
            this.CSView = csViewModel.View;

            // Apply and reject can run only in write mode.
            this.ApplyCommand = new DelegateCommand(this.OnApply, o => this.IsWriteMode);
            this.ApplyClientForGroupCommand = new DelegateCommand(this.OnApplyGroup, o => false);
            this.ApplyAllCommand = new DelegateCommand(this.OnApplyAll, o => false);
            this.RejectCommand = new DelegateCommand(this.OnReject, o => this.IsWriteMode);
            Settings = new StepwiseUpdateSettingsItemViewModel(new StepwiseUpdateSettingsItem());

            this.View.DataContext = this;

            // The client list behind IsMinNumberClientNotReached changes while the selector loads,
            // so both dependent flags are raised again whenever its IsBusy changes.
            ClientSelector.PropertyChanged += (a, e) =>
            {
                if (e.PropertyName == "IsBusy")
                {
                    NotifyPropertyChanged("IsMinNumberClientNotReached", "IsSPUEnabled");
                }
            };
        }

        #endregion

        #region Public Properties

        public Control CSView { get; private set; }

        public ClientSelectorViewModel ClientSelector { get; private set; }

        /// <summary>
        /// Accepts server nodes and nodes of the local Computers type; the two different enums are
        /// compared through their integer values.
        /// </summary>
        protected override bool IsSelectionValid =>
             CurrentTreeItem.Current.Type == NetgroupType.Server ||
            (int)CurrentTreeItem.Current.Type == (int)MyNetgroupType.Computers;

        /// <summary>
        /// RefreshTask initializes the client selector only for a single server, so the tree is
        /// enabled only in that case.
        /// </summary>
        public bool IsTreeEnabled => CurrentTreeItem != null && CurrentTreeItem.ServerNames.Count == 1;

        public StepwiseUpdateSettingsItemViewModel Settings
        {
            get { return GetValue<StepwiseUpdateSettingsItemViewModel>(); }
            set { SetValue(value); }
        }

        #endregion

        #region Properties

        // minimum of 10 clients
        public bool IsMinNumberClientNotReached => ClientSelector.Clients != null && ClientSelector.Clients.Count < 10;

        /// <summary>
        /// Example: with 7 clients loaded, the flag above is true and this is false. While Clients
        /// is null, the flag above is false, so this stays true.
        /// </summary>
        public bool IsSPUEnabled => !IsMinNumberClientNotReached;

        #endregion Properties


        #region Methods

        /// <summary>
        /// Replaces FirstStageClients with the IDs of the checked selector items whose type is an
        /// agent, dropping every other checked node.
        /// </summary>
        private void GetCheckedItems()
        {
            Settings.FirstStageClients = ClientSelector.GetCheckedItems().Where(
                item => item.Type.IsAgent()).Select(item => item.ID).ToList();
        }

        public override void SetChangeModuleMessage(RequestModuleChangeEvent e)
        {
            // Cleared first so an earlier prompt never carries over; it stays empty when nothing
            // was loaded or the view is not in write mode.
            _moduleService.ChangeModuleMessage = string.Empty;

            if (_oldSettings != null && IsWriteMode)
            {
                if (CurrentTreeItem.ServerNames.Count == 1 && !ClientSelector.IsBusy)
                {
                    // Checked clients must be copied in before the diff is taken, otherwise
                    // selector changes would not count as unsaved edits.
                    GetCheckedItems();
                }

                if (_oldSettings.CreateDiff(Settings.StepwiseUpdateSettingsItem) != null)
                {
                    _moduleService.ChangeModuleMessage = ResHelper<Res>.Get("Common.MsgTextSaveSettings");
                }
            }
        }

        protected override void ApplyClientTreeSelection(ClientTreeSelectedEvent e)
        {
            base.ApplyClientTreeSelection(e);

            NotifyPropertyChanged(new[] { "IsWriteMode", "IsTreeEnabled" });
        }

        protected override IEnumerable<Task> RefreshTask()
        {
            if (CurrentTreeItem.ServerNames.Any())
            {
                yield return
                    _adminService.InvokeAsync<List<string>, StepwiseUpdateSettingsItem>(
                        s => s.BeginGetStepwiseUpdateSettings,
                        s => s.EndGetStepwiseUpdateSettings,
                        CurrentTreeItem.ServerNames,
                        r =>
                        {
                            if (r != null)
                            {
                                // Two separate copies are made: the view model edits one while the
                                // other stays unchanged as the comparison baseline.
                                _oldSettings = new StepwiseUpdateSettingsItem(r);
                                Settings = new StepwiseUpdateSettingsItemViewModel(new StepwiseUpdateSettingsItem(r));
                                NotifyPropertyChanged(new[] { "IsMinNumberClientNotReached", "IsSPUEnabled" });
                            }
                        });

                // Settings.FirstStageClients is read here only when enumeration resumes after the
                // first task was yielded, and it preselects those clients in the selector for the
                // first server.
                if (CurrentTreeItem.ServerNames.Count == 1)
                {
                    foreach (

                            var task in ClientSelector.InitTask(
                                CurrentTreeItem.ServerNames,
                                new IDsParam(CurrentTreeItem.ServerNames.First(), Settings.FirstStageClients),
                                ClientSelectorViewModel.WindowsNodes,
                                false))                        {
                            yield return task;
                        }
                }
            }
            else
            {
                // With no server selected, defaults are shown on the UI thread and the baseline is
                // dropped, so no diff or save prompt is produced.
                yield return _uiSync.Execute(() =>
                {
                    _oldSettings = null;
                    Settings = new StepwiseUpdateSettingsItemViewModel(StepwiseUpdateSettingsItem.GetDefault(true));
                    ConflictingItems.Clear();
                });
            }
        }

        protected override IEnumerable<Task> ApplyTask(
            ApplyType applyType, IDsParam netgroupIDs = null)
        {
            object diff = null;

            if (CurrentTreeItem.ServerNames.Count == 1 && !ClientSelector.IsBusy)
            {
                GetCheckedItems();
            }

            // Only the ApplyDiff apply type sends just the changed values. Every other type
            // sends the full settings.
            if (applyType != ApplyType.ApplyDiff)
            {
                diff = Settings.StepwiseUpdateSettingsItem;
            }
            else
            {
                // When the diff is null, the apply call below is skipped and nothing is sent.
                diff = _oldSettings.CreateDiff(Settings.StepwiseUpdateSettingsItem);
            }

            if (diff != null)
            {
                var container = diff as StepwiseUpdateSettingsItem;
                // The checked clients are always set on the outgoing container, whether it holds
                // the full settings or only a diff.
                container.FirstStageClients = Settings.FirstStageClients;

                yield return
                    _adminService.InvokeAsync(
                        s => s.BeginApplyStepwiseUpdateSettings,
                        s => s.EndApplyStepwiseUpdateSettings,
                        new ServerSettingsContainer<StepwiseUpdateSettingsItem> { ServerNames = CurrentTreeItem.ServerNames, Param = container },
                        () =>
                        {
                            // When the call completes, the baseline becomes a fresh copy of the
                            // current settings, so the next diff and save prompt compare against
                            // what was just sent.
                            _oldSettings = new StepwiseUpdateSettingsItem(Settings.StepwiseUpdateSettingsItem);
                        });
            }
        }

        #endregion
    }
}
