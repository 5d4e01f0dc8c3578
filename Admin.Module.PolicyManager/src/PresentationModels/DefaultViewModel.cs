/*
 * Backs the policy manager's default screen. The constructor lists the sub-modules that at least
 * one connected server's capabilities support, restores the last chosen one from settings, and
 * binds a new view to itself. Changing SelectedSubModule goes through the module context service,
 * which may save pending settings before the change is applied, stored and published. Attach
 * announces the current state and subscribes to client tree selections, and Dettach unsubscribes,
 * so the two are called as a pair. Each tree selection resyncs the selected sub-module and
 * recomputes IsEnabled.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels
{
    /// <summary>
    /// NonShared makes MEF build a new instance, with its own view, for each import.
    /// </summary>
    [Export(typeof(IDefaultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable
    {
        private readonly IMessenger _messenger;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IModuleContextService _moduleService;
        private readonly IAdminSettings _settings;
        private PolicyManagerModule _selectedSubModule;

        [ImportingConstructor]
        public DefaultViewModel(
                                IMessenger messenger,
                                IAdminServiceSettings serviceSettings,
                                IAdminSettings settings,
                                IModuleContextService moduleService)
        {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            _moduleService = moduleService;
            _settings = settings;

            // The order of the adds sets the list order, so Modules.First() picks Application
            // whenever any server supports it.
            Modules = new ObservableCollectionEx<PolicyManagerModule>();

            // Display module depending on capabilities.
            if (_serviceSettings.Server.Values.Any(s => s.Capabilities.HasFlag(Capabilities.ApplicationControl))) { Modules.Add(PolicyManagerModule.Application); }
            if (_serviceSettings.Server.Values.Any(s => s.Capabilities.HasFlag(Capabilities.DeviceControl))) { Modules.Add(PolicyManagerModule.Device); }
            if (_serviceSettings.Server.Values.Any(s => s.Capabilities.HasFlag(Capabilities.WebContentControl))) { Modules.Add(PolicyManagerModule.Content); }
            if (_serviceSettings.Server.Values.Any(s => s.Capabilities.HasFlag(Capabilities.AccessControl))) { Modules.Add(PolicyManagerModule.Internet); }

            // Sets the field directly rather than through the setter, so construction runs no save
            // check, settings write or event.
            _selectedSubModule = _settings.GetSubModule(ModuleType.PolicyManager, Modules, PolicyManagerModule.Application);

            View = new DefaultView();
            // The view's bindings resolve against this instance.
            View.DataContext = this;
        }

        public bool IsEnabled
        {
            get => GetValue<bool>("IsEnabled");
            set => SetValue<bool>("IsEnabled", value);
        }

        public Control View { get; private set; }

        public ObservableCollection<PolicyManagerModule> Modules { get; private set; }

        public PolicyManagerModule SelectedSubModule
        {
            get => _selectedSubModule;
            set
            {
                // Reassigning the current value, as OnClientTreeSelected often does, skips the
                // save check and publishes no event.
                if (!Equals(_selectedSubModule, value))
                {
                    var changeRequest = new RequestModuleChangeEvent();

                    // The new value is applied only inside this callback, so the selection stays
                    // as it was unless the service invokes it.
                    _moduleService.SaveSettingsIfNecessary(changeRequest, () =>
                    {
                        _selectedSubModule = value;
                        NotifyPropertyChanged("SelectedSubModule");

                        // Stored as the enum's integer value under the policy manager key.
                        _settings.LastSubModule[ModuleType.PolicyManager] = (int)value;

                        _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
                    });
                }
            }
        }

        public void Attach()
        {
            // Republishes the selection even though it is unchanged, so listeners get the current
            // sub-module on every attach.
            _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Module));
            _messenger.Publish(new ItemsEvent(-1, -1));

            // Subscribing after the publishes means the events above never reach this handler.
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void Dettach()
        {
            // Must pass the same handler as Attach for the subscription to be removed.
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // Keeps the service's current sub-module only when it is a policy manager module that
            // this instance offers.
            if (_moduleService.CurrentSubModule is PolicyManagerModule && Modules.Contains((PolicyManagerModule)_moduleService.CurrentSubModule))
            {
                SelectedSubModule = (PolicyManagerModule)_moduleService.CurrentSubModule;
            }
            else
            {
                // First() throws when Modules is empty, which happens when no server has any of
                // the four capabilities.
                SelectedSubModule = Modules.First();
            }

            // True when at least one Windows, Linux or Mac node is selected or the current node
            // can have children, but false whenever the current node's type IsLimaAgent, even if
            // the other two conditions hold.
            IsEnabled = (e.Param.SelectedWindowsLinuxMacNodes.Any() || e.Param.Current.Type.CanHaveChildren()) && !e.Param.Current.Type.IsLimaAgent();
        }
    }
}
