/*
 * A view model for the server settings area that offers four sub-modules, tracks which one is
 * selected and announces changes through the messenger. A new selection first passes through the
 * module context service's save step, and only its callback stores the choice, records it as the
 * last server sub-module and publishes it. The constructor picks the starting sub-module from a
 * pending notification-bar request or the saved setting, then builds its view with itself as data
 * context. Attach publishes the current state and subscribes to notification-bar and client-tree
 * events, and Dettach removes those same subscriptions.
 */
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using System;


namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    [Export(typeof(IServerModuleViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ServerModuleViewModel : ViewModel, IServerModuleViewModel, IAttachable
    {
        readonly IMessenger _messenger;
        readonly IAdminServiceSettings _serviceSettings;
        readonly IModuleContextService _moduleService;
        readonly IAdminSettings _settings;
        ServerModule _selectedSubModule;

        public Control View { get; private set; }

        public ObservableCollectionEx<ServerModule> Modules { get; private set; }

        public ICommand LoadedCommand { get; private set; }

        public ICommand SelectionChangingCommand { get; private set; }

        public bool IsEnabled { get { return GetValue<bool>(); } set { SetValue(value); } }

        public ServerModule SelectedSubModule
        {
            get { return _selectedSubModule; }
            set
            {
                // Reselecting the current sub-module skips the save step entirely, so nothing is
                // stored or republished.
                if (!Equals(_selectedSubModule, value))
                {
                    // The change happens inside the callback handed to SaveSettingsIfNecessary, so
                    // if that callback is not invoked the selection and the stored setting stay as
                    // they were.
                    _moduleService.SaveSettingsIfNecessary(new RequestModuleChangeEvent(null), () =>
                    {
                        _selectedSubModule = value;
                        NotifyPropertyChanged("SelectedSubModule");

                        // Stores the enum's integer value under the Server key, the same key the
                        // constructor passes to GetSubModule.
                        _settings.LastSubModule[ModuleType.Server] = (int)value;

                        _messenger.Publish(new ServerSubModuleChangedEvent(_selectedSubModule));
                        return;
                    });
                }
            }
        }

        [ImportingConstructor]
        public ServerModuleViewModel(IMessenger messenger, IAdminServiceSettings serviceSettings, IAdminSettings settings, IModuleContextService moduleService)
        {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            _moduleService = moduleService;
            _settings = settings;

            Modules = new ObservableCollectionEx<ServerModule>() { ServerModule.Overview,
                                                                   ServerModule.TenantManagement,
                                                                   ServerModule.UserManagement,
                                                                   ServerModule.Logs };

            #region InitSubModule
            // A pending ServerLogs or UnAuthServers request goes through the property setter, so
            // it runs the save step and publishes the change, while the saved-setting path writes
            // the backing field directly and publishes nothing, with Overview passed as the
            // default.
            if (settings.NotificationBarRequestType == NotificationBarRequestType.ServerLogs)
            {
                SelectedSubModule = ServerModule.Logs;
            }
            else if (settings.NotificationBarRequestType == NotificationBarRequestType.UnAuthServers)
            {
                SelectedSubModule = ServerModule.Overview;
            }
            else
            {
                _selectedSubModule = _settings.GetSubModule(ModuleType.Server, Modules,
                    ServerModule.Overview);
            }
            #endregion

            // The view is created only after Modules and the selection are set, so its first
            // binding sees both.
            View = new ServerModuleView();
            View.DataContext = this;
        }

        /// <summary>
        /// Request types other than ServerLogs and UnAuthServers leave the selection unchanged.
        /// </summary>
        public void OnNotificationBarRequestEvent(RequestModuleSelectEvent e)
        {
            if (e.RequestType == NotificationBarRequestType.ServerLogs)
            {
                SelectedSubModule = ServerModule.Logs;
            }
            else if (e.RequestType == NotificationBarRequestType.UnAuthServers)
            {
                SelectedSubModule = ServerModule.Overview;
            }
        }

        public void Attach()
        {
            // Publishing the selection on every attach also covers the constructor path that set
            // the field without an event.
            _messenger.Publish(new ServerSubModuleChangedEvent(_selectedSubModule));
            _messenger.Publish(new ItemsEvent(-1, -1));
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Module));
            _messenger.Subscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void Dettach()
        {
            // Removes the handlers added in Attach, in reverse order.
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
            _messenger.Unsubscribe<RequestModuleSelectEvent>(OnNotificationBarRequestEvent);
        }

        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // Enabled only when every server named in the selection is in write mode, and an empty
            // ServerNames list yields true because All holds vacuously.
            IsEnabled = e.Param.ServerNames.All(s => _serviceSettings.HasWriteMode(s));
        }
    }
}
