/*
 * Edits client signature-update settings in a dialog and can open a second, detailed settings
 * dialog. InitView must run first: it wraps a new ClientSigUpdateSettings built from the given
 * settings and stores the conflict data. The update-settings command is enabled only while the
 * chosen update type is not MmsUpdate, and the refresh command asks the view to check that state
 * again. When the nested dialog is committed with valid input, its settings object replaces the
 * one wrapped here.
 */
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels; 
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using SWC = System.Windows.Controls;

using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    [Export(typeof(IClientInternetUpdateDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ClientInternetUpdateDialogViewModel : ViewModel,IClientInternetUpdateDialogViewModel
    {
        #region Field

        /// <summary>
        /// Injected through the importing constructor and used only to show the nested settings
        /// dialog.
        /// </summary>
        private readonly IUIVisualizerService _uiVisualizer; 

        #endregion

        #region Properties 

        public SWC.Control View { get; private set; }

        public ICommand OnUpdateSettingsCommand { get; private set; }

        public ICommand RefreshButtonCommand { get; private set; }
        
        public ClientUpdateConflicts ClientUpdateConflicts
        {
            get { return GetValue<ClientUpdateConflicts>("ClientUpdateConflicts"); }
            private set { SetValue<ClientUpdateConflicts>("ClientUpdateConflicts", value); }
        }

        [ImportingConstructor]
        public ClientInternetUpdateDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            _uiVisualizer = uiVisualizer;

            // The can-execute check reads ClientSigUpdateSettings, which InitView sets.
            // RefreshButtonCommand is what raises the change notice for this check.
            OnUpdateSettingsCommand = new DelegateCommand(OnUpdateSettings, o => ClientSigUpdateSettings.UpdateType != UpdateType.MmsUpdate);

            // Only raises can-execute-changed on the update command, so a bound button asks again
            // whether UpdateType is still other than MmsUpdate.
            RefreshButtonCommand = new DelegateCommand(o => OnUpdateSettingsCommand.RaiseCanExecuteChanged()); 

            View = new ClientInternetUpdateDialog();
            View.DataContext = this;
        }

        public void InitView(ClientSigUpdateSettings clientSigUpdateParam, ClientUpdateConflicts clientUpdateConflicts)
        {
            // The view model holds a new ClientSigUpdateSettings built from the argument, not the
            // argument itself.
            ClientSigUpdateSettings = new ClientSigUpdateSettingsViewModel(new ClientSigUpdateSettings(clientSigUpdateParam));
            ClientUpdateConflicts = clientUpdateConflicts;
        } 

        #endregion


        public ClientSigUpdateSettingsViewModel ClientSigUpdateSettings
        {
            get { return GetValue<ClientSigUpdateSettingsViewModel>("ClientSigUpdateSettings"); }
            set { SetValue<ClientSigUpdateSettingsViewModel>("ClientSigUpdateSettings", value); }
        }

        private void OnUpdateSettings(object obj)
        {
            // The nested dialog receives yet another ClientSigUpdateSettings built from the
            // current one, so its edits stay separate until the Click handler takes them.
            _uiVisualizer.ShowDialogModel<IClientUpdateSettingsDialogViewModel>(this,
                new DialogOptions()
                {
                    Title = ResHelper<Res>.Get("ClientUpdateSettingsDialog.lblDglTitel"),
                    Init = (l) =>
                    {
                        var updateSettingsDialog = (l as IClientUpdateSettingsDialogViewModel);
                        updateSettingsDialog.InitView(new ClientSigUpdateSettings(ClientSigUpdateSettings.ClientSigUpdateSettings),
                                     ClientUpdateConflicts);
                        
                    },
                    Click = (o, b) =>
                    {
                        var vm = o as ClientUpdateSettingsDialogViewModel;
                        // Any button other than a commit returns true without touching the
                        // settings held here.
                        if (!b.IsCommit()) return true;

                        // A commit with invalid login fields returns false, and the current
                        // settings stay as they were.
                        if (!vm.IsValid())
                            return false;

                        // Replaces the whole wrapper with one around the nested dialog's settings
                        // object.
                        ClientSigUpdateSettings = new ClientSigUpdateSettingsViewModel(vm.ClientSigUpdateParam);

                        return true;
                    }
                });
        }

    }

}
