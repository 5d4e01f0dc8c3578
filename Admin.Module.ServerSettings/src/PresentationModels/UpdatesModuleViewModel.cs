/*
 * Drives the Updates module's selector for its sub-pages: which sections are listed, which is
 * selected, and whether the page is enabled. A selection change goes through
 * SaveSettingsIfNecessary before it takes effect. A switch that goes ahead stores the choice in
 * LastSubModule and publishes UpdatesSubModuleChangedEvent. Attach republishes the current state
 * and subscribes to tree selection and notification-bar requests, which Dettach undoes. Tree
 * selection rebuilds the section list and the enabled flag from the selected servers.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    [Export(typeof(IUpdatesModuleViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class UpdatesModuleViewModel : ViewModel, IUpdatesModuleViewModel, IAttachable
    {
        private readonly IMessenger _messenger;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IModuleContextService _moduleService;
        private readonly IAdminSettings _settings;

        public Control View { get; private set; }

        public ObservableCollectionEx<UpdatesModule> Modules { get; private set; }

        public System.Windows.Input.ICommand LoadedCommand { get; private set; }

        public System.Windows.Input.ICommand SelectionChangingCommand { get; private set; }

        public bool IsEnabled
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        private UpdatesModule _selectedSubModule;
        public UpdatesModule SelectedSubModule
        {
            get => _selectedSubModule;
            set
            {
                // Setting the same value does nothing, so no save check runs and no event is
                // published.
                if (!object.Equals(_selectedSubModule, value))
                {
                    var requestChangeEvent = new RequestModuleChangeEvent();
                    // The switch is passed as a callback, so SaveSettingsIfNecessary decides
                    // whether and when the new page is applied.
                    _moduleService.SaveSettingsIfNecessary(requestChangeEvent, () =>
                    {
                        _selectedSubModule = value;
                        NotifyPropertyChanged(nameof(SelectedSubModule));
                        // Stored as an int under ModuleType.Updates; the constructor reads it back
                        // through GetSubModule.
                        _settings.LastSubModule[ModuleType.Updates] = (int)value;
                        _messenger.Publish(new UpdatesSubModuleChangedEvent(_selectedSubModule));
                    });
                }
            }
        }

        [ImportingConstructor]
        public UpdatesModuleViewModel(IMessenger messenger, IAdminServiceSettings serviceSettings, IAdminSettings settings, IModuleContextService moduleService)
        {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            _moduleService = moduleService;
            _settings = settings;

            Modules = new ObservableCollectionEx<UpdatesModule> { UpdatesModule.UpdateServerSettings, UpdatesModule.StepwiseProgramUpdates, UpdatesModule.Rollback };
            // Restores the remembered page from Modules, falling back to UpdateServerSettings.
            _selectedSubModule = _settings.GetSubModule(ModuleType.Updates, Modules, UpdatesModule.UpdateServerSettings);
            View = new UpdatesModuleView();
            View.DataContext = this;
        }

        public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
        {
            // Going through the setter means the save check still runs before the page changes.
            if (e.RequestType == NotificationBarRequestType.SignatureFilesUpToDate)
            {
                SelectedSubModule = UpdatesModule.UpdateServerSettings;
            }
        }

        public void Attach()
        {
            // Republishing the current sub-module on each attach keeps listeners in step with this
            // selection.
            _messenger.Publish(new UpdatesSubModuleChangedEvent(_selectedSubModule));
            _messenger.Publish(new ItemsEvent(-1, -1));
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Module));
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _messenger.Subscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
        }

        public void Dettach()
        {
            // Unsubscribing stops the handlers from running while the module is detached.
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _messenger.Unsubscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
        }

        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // Order here sets the display order. Only sections that have a page (UpdatesModuleInit)
            // are listed; StepwiseProgramUpdates is kept in second place when it is shown.
            var filtered = new System.Collections.Generic.List<UpdatesModule>()
            {
                UpdatesModule.UpdateServerSettings,
            };
            // StepwiseProgramUpdates is shown only when at least one selected server is not
            // exchange-only. With no servers selected, All is true and the page is hidden.
            if (!e.Param.ServerNames.All(s => _serviceSettings.IsExchangeOnly(s)))
            {
                filtered.Add(UpdatesModule.StepwiseProgramUpdates);
            }
            filtered.Add(UpdatesModule.Rollback);

            // Replaces the list contents with the filtered sections in the order built above.
            Modules.ReplaceRange(filtered);

            // If the selected page is no longer listed, for example StepwiseProgramUpdates when
            // every server is exchange-only, selection falls back to the first entry, which is
            // UpdateServerSettings; the setter runs the save check and publishes the change.
            if (!Modules.Contains(SelectedSubModule))
            {
                SelectedSubModule = System.Linq.Enumerable.First(Modules);
            }

            // The page is enabled only when every selected server has write mode; an empty
            // selection also gives true.
            IsEnabled = e.Param.ServerNames.All(s => _serviceSettings.HasWriteMode(s));
        }
    }
}
