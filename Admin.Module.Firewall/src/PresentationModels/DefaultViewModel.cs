/*
 * Drives the firewall module's default view, which offers two sub-modules, Rules and RuleSets, and
 * tracks which one is selected. The selection reaches the rest of the admin UI as a
 * SubModuleChangedEvent on the messenger. A change made through the setter first passes the module
 * service's save check and is then stored in the admin settings. Attach must run before
 * ModuleChangeEvent and ClientTreeSelectedEvent are received, and it publishes the current
 * selection so listeners start in step.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.PresentationModels {
    [Export(typeof(IDefaultViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class DefaultViewModel : ViewModel, IDefaultViewModel {
        private readonly IMessenger _messenger;
        private readonly IModuleContextService _moduleService;
        private readonly IAdminSettings _settings;

        private FirewallModule _selectedSubModule;

        public Control View { get; private set; }

        public ObservableCollectionEx<FirewallModule> Modules { get; private set; }

        public bool IsEnabled
        {
            get { return GetValue<bool>(nameof(IsEnabled)); }
            set { SetValue(nameof(IsEnabled), value); }
        }

        public FirewallModule SelectedSubModule
        {
            get { return _selectedSubModule; }
            set {
                // The new value, the stored setting and the event are applied only inside the
                // callback handed to SaveSettingsIfNecessary, so a change takes effect only when
                // that service runs it.
                if (!Equals(_selectedSubModule, value)) {
                    RequestModuleChangeEvent ev = new RequestModuleChangeEvent(null);
                    _moduleService.SaveSettingsIfNecessary(ev, () => {
                        _selectedSubModule = value;
                        NotifyPropertyChanged(nameof(SelectedSubModule));
                        _settings.LastSubModule[ModuleType.Firewall] = (int) value;
                        _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule, false), false);
                    });
                }
            }
        }

        [ImportingConstructor]
        public DefaultViewModel(IMessenger messenger, IAdminServiceSettings serviceSettings, IAdminSettings settings, IModuleContextService moduleService) {
            _messenger = messenger;
            _moduleService = moduleService;
            _settings = settings;

            Modules = new ObservableCollectionEx<FirewallModule>
            {
                FirewallModule.Rules,
                FirewallModule.RuleSets
            };

            // Set on the field, so no save check, notification or event happens here; Rules is
            // passed as the fallback.
            _selectedSubModule = _settings.GetSubModule(ModuleType.Firewall, Modules, FirewallModule.Rules);

            View = new DefaultView();
            View.DataContext = this;
        }

        public void SelectModule(ModuleChangeEvent e) {
            if (e == null)
                return;

            // Published before the field changes and without going through the setter, so a switch
            // requested from elsewhere skips the save check and is not written to LastSubModule.
            _messenger.Publish(new SubModuleChangedEvent(e.Module, e.Tag), false);
            _selectedSubModule = e.Module;
            NotifyPropertyChanged(nameof(SelectedSubModule));
        }

        public void Attach() {
            _messenger.Subscribe<ModuleChangeEvent>(SelectModule);
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);

            _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule, false), false);
        }

        public void Dettach() {
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void OnClientTreeSelected(ClientTreeSelectedEvent e) {
            if (e == null)
                return;

            // Keeps the service's current sub-module if it is one of the two offered here,
            // otherwise falls back to Rules, the first entry; both paths use the setter, so a real
            // change triggers the save check.
            if (_moduleService.CurrentSubModule is FirewallModule && Modules.Contains((FirewallModule) _moduleService.CurrentSubModule))
                SelectedSubModule = (FirewallModule) _moduleService.CurrentSubModule;
            else
                SelectedSubModule = Modules.First();

            // Enabled when any Windows, Linux or Mac node is selected or the current node's type
            // can have children, unless IsLimaAgent holds for that type; a lone node that cannot
            // have children, with none of those selected, disables the view.
            IsEnabled = (e.Param.SelectedWindowsLinuxMacNodes.Any() || e.Param.Current.Type.CanHaveChildren()) && !e.Param.Current.Type.IsLimaAgent();
        }
    }
}
