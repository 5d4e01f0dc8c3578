/*
 * Shows the Clients area as a row of sub-pages (Overview, Software, Hardware, Messages), tracks
 * which one is selected, and builds its view with itself as the data context. A selection change
 * is routed through the module context service's SaveSettingsIfNecessary. The field update,
 * property notification, settings write and SubModuleChangedEvent are all inside the callback
 * handed to that service. Attach subscribes to notification bar requests and client tree
 * selections and republishes the current page. Dettach removes both subscriptions, so the two
 * calls must be paired.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    [Export(typeof(IDefaultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed partial class DefaultViewModel : ViewModelBase, IDefaultViewModel, IAttachable
    {
        private readonly IMessenger _messenger;
        private readonly IModuleContextService _moduleService;
        private readonly IAdminSettings _settings;
        /// <summary>
        /// Backing field; the constructor may write it directly, skipping the save check and event.
        /// </summary>
        private ClientsModule _selectedSubModule;

        public Control View { get; private set; }

        #region ObservableCollection properties
        public ObservableCollectionEx<ClientsModule> Modules { get; private set; }
        #endregion

        #region Observable properties
        public ClientsModule SelectedSubModule
        {
            get { return _selectedSubModule; }
            set
            {
                // Enum Equals compares values, so picking the page that is already selected does
                // nothing: no save prompt, no settings write, no event.
                if (!Equals(_selectedSubModule, value))
                {
                    RequestModuleChangeEvent request = new RequestModuleChangeEvent();
                    // Whether and when the selection actually changes is decided by
                    // SaveSettingsIfNecessary, since every side effect lives in this callback.
                    _moduleService.SaveSettingsIfNecessary(request, () =>
                    {
                        _selectedSubModule = value;
                        NotifyPropertyChanged("SelectedSubModule");
                        // Stored as an int keyed by ModuleType.Clients, which GetSubModule reads
                        // back on the next construction.
                        _settings.LastSubModule[ModuleType.Clients] = (int)value;
                        _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
                    });
                }
            }
        }
        #endregion

        [ImportingConstructor]
        public DefaultViewModel(IMessenger messenger, IModuleContextService moduleService, IAdminSettings settings)
        {
            _messenger = messenger;
            _moduleService = moduleService;
            _settings = settings;

            // Order matters: Modules.First() is Overview, the fallback used by
            // OnClientTreeSelected.
            Modules = new ObservableCollectionEx<ClientsModule>()
            {
                ClientsModule.Overview, 
                ClientsModule.Software,
                ClientsModule.Hardware,
                ClientsModule.Messages,
            };

            // For a message console request the setter runs, so the change is saved and announced.
            // Otherwise the last page is restored straight into the field, with Overview as
            // fallback, and announced later by Attach.
            if (settings.NotificationBarRequestType == Infrastructure.Events.NotificationBarRequestType.MessageConsole)
            {
                SelectedSubModule = ClientsModule.Overview;
            }
            else
            {
                _selectedSubModule = settings.GetSubModule(ModuleType.Clients, Modules, ClientsModule.Overview);
            }

            // Created last so the bound view sees Modules and the selection already set.
            View = new DefaultView();
            View.DataContext = this;
        }

        #region IAttachable implementation
        public void Attach()
        {
            _messenger.Subscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
            // Announces the current page to listeners on every attach, including a selection
            // restored silently in the constructor.
            _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void Dettach()
        {
            _messenger.Unsubscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }
        #endregion

        public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
        {
            // Other request types are ignored here.
            if (e.RequestType == Infrastructure.Events.NotificationBarRequestType.MessageConsole)
            {
                SelectedSubModule = ClientsModule.Overview;
            }
        }

        /// <summary>
        /// Every page stays offered for any tree selection: each page's view model loads the
        /// selection itself. The current clients page is kept if it is one of Modules, otherwise
        /// the first page is shown.
        /// </summary>
        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // The service's current sub-module may belong to another module, so it is type-checked
            // before the cast. If it is, for example, Hardware, Hardware is kept; a foreign value
            // switches to Overview.
            if (_moduleService.CurrentSubModule is ClientsModule && Modules.Contains((ClientsModule)_moduleService.CurrentSubModule))
                SelectedSubModule = (ClientsModule)_moduleService.CurrentSubModule;
            else
                SelectedSubModule = Modules.First();
        }
    }
}
