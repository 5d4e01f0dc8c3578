/*
 * Drives the server-settings module's list of sub-modules and the current choice among them. The
 * list is rebuilt on each tree selection from the servers' capabilities. A new choice goes through
 * the module service's save check before it is stored in settings and published to other parts of
 * the program. Attach publishes the current sub-module and starts listening for tree selections,
 * and Dettach stops listening.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels
{
    [Export(typeof(ICommonSettingsModuleViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CommonSettingsModuleViewModel : ViewModel, ICommonSettingsModuleViewModel
    {
        private readonly IMessenger _messenger;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IModuleContextService _moduleService;

        private readonly IAdminSettings _settings;

        private ServerSettingsModule _selectedSubModule;

        public Control View { get; private set; }
        public ObservableCollectionEx<ServerSettingsModule> Modules { get; private set; }

        public ICommand LoadedCommand { get; private set; }
        public ICommand SelectionChangingCommand { get; private set; }

        public bool IsEnabled
        {
            get { return GetValue<bool>("IsEnabled"); }
            set { SetValue("IsEnabled", value); }
        }

        public ServerSettingsModule SelectedSubModule
        {
            get { return _selectedSubModule; }
            set
            {
                if (!Equals(_selectedSubModule, value))
                {
                    // The event is created with a null parameter and is only used as the argument
                    // for SaveSettingsIfNecessary.
                    RequestModuleChangeEvent stub = new RequestModuleChangeEvent(null);

                    // The field update, the persisted choice and the event all happen inside this
                    // callback. The new value therefore only takes effect when
                    // SaveSettingsIfNecessary invokes it.
                    _moduleService.SaveSettingsIfNecessary(stub, () =>
                                                                                        {
                                                                                            _selectedSubModule = value;
                                                                                            NotifyPropertyChanged("SelectedSubModule");

                                                                                            // Stored as the enum's integer value under the
                                                                                            // ServerSettings module key. The constructor reads
                                                                                            // it back through GetSubModule.
                                                                                            _settings.LastSubModule[ModuleType.ServerSettings] = (int)value;

                                                                                            // Published after the field is set, so subscribers
                                                                                            // see the new value.
                                                                                            _messenger.Publish(new CommonSettingsSubModuleChangedEvent(_selectedSubModule));
                                                                                        });
                }
            }
        }

        [ImportingConstructor]
        public CommonSettingsModuleViewModel(IMessenger messenger, IAdminServiceSettings serviceSettings, IAdminSettings settings, IModuleContextService moduleService) 
        {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            _moduleService = moduleService;

            _settings = settings;

            // Initial list without Backup. It is replaced on every tree selection.
            Modules = new ObservableCollectionEx<ServerSettingsModule>
                                          {
                                              ServerSettingsModule.Sync,
                                              ServerSettingsModule.CleanUp,
                                              ServerSettingsModule.ServerAlert
                                          };

            // Falls back to Sync when no usable stored sub-module is found.
            _selectedSubModule = _settings.GetSubModule(ModuleType.ServerSettings, Modules, ServerSettingsModule.Sync);

            View = new CommonSettingsModuleView();
            View.DataContext = this;
        }

        public void Attach()
        {
            // Announces the sub-module restored in the constructor before any tree selection
            // arrives.
            _messenger.Publish(new CommonSettingsSubModuleChangedEvent(_selectedSubModule));
            _messenger.Publish(new ItemsEvent(-1, -1));

            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Module));

            // The subscription comes last. Every Attach needs a matching Dettach, or the handler
            // keeps receiving selections.
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void Dettach()
        {
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }


        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // Sync and CleanUp are always offered.
            List<ServerSettingsModule> modules = new List<ServerSettingsModule>  { 
                ServerSettingsModule.Sync, 
                ServerSettingsModule.CleanUp 
            };

            // Backup is offered if any selected server has the capability. An empty selection
            // never adds it.
            if (e.Param.ServerNames.Any(s => _serviceSettings.HasCapabilities(s, Capabilities.ScheduledServerDeployment)))
            {
                modules.Add(ServerSettingsModule.Backup);
            }
            // ServerAlert is kept last, after the optional Backup entry.
            modules.Add(ServerSettingsModule.ServerAlert);

            // The existing collection is replaced in place, so bindings to Modules keep the same
            // instance.
            Modules.ReplaceRange(modules);
            // If the choice is no longer offered, the first entry, Sync, is selected through the
            // setter, which includes the save check. For example, with Backup selected and new
            // servers lacking the capability, the list becomes Sync, CleanUp, ServerAlert and the
            // choice becomes Sync.
            if (!Modules.Contains(SelectedSubModule))
                SelectedSubModule = Modules.First();

            // Enabled only when every selected server has write mode. An empty selection gives
            // true.
            IsEnabled = e.Param.ServerNames.All(s => _serviceSettings.HasWriteMode(s));
        }
    }
}
