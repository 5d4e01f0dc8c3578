/*
 * Builds the settings area's list of sub-pages from what the connected servers can do, tracks the
 * selected page, and keeps both in step with the client tree. The constructor fills the list,
 * restores the remembered page and creates the view bound to itself. Attach announces the current
 * page and subscribes to tree selections, and Dettach unsubscribes, so selection handling runs
 * only between the two calls. Every later page change goes through the module service's save check
 * before it takes effect, is stored and is published.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// NonShared makes MEF create a fresh instance for each import, so page list and selection are
    /// never shared between views.
    /// </summary>
    [Export(typeof(IDefaultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DefaultViewModel : ViewModel, IDefaultViewModel, IAttachable
    {
        private readonly IMessenger _messenger;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IModuleContextService _moduleService;
        private readonly IAdminSettings _settings;

        /// <summary>
        /// Written directly only in the constructor; all later changes go through SelectedSubModule
        /// so they pass the save check.
        /// </summary>
        private SettingsModule _selectedSubModule;

        public Control View
        {
            get;
            private set;
        }

        public ObservableCollection<SettingsModule> Modules
        {
            get;
            private set;
        }

        public ICommand LoadedCommand
        {
            get;
            private set;
        }

        public ICommand SelectionChangingCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Recomputed on each client tree selection from the selected nodes and the current node's
        /// type.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return GetValue<bool>("IsEnabled");
            }

            set
            {
                SetValue("IsEnabled", value);
            }
        }

        public SettingsModule SelectedSubModule
        {
            get
            {
                return _selectedSubModule;
            }

            set
            {
                // Choosing the page that is already selected does nothing, so no save check or
                // event is raised.
                if (!Equals(_selectedSubModule, value))
                {
                    var requestEvent = new RequestModuleChangeEvent(null);
                    // The new page is stored, notified and published only inside the callback
                    // given to SaveSettingsIfNecessary; whether and when that runs is left to the
                    // module service.
                    _moduleService.SaveSettingsIfNecessary(requestEvent, () =>
                    {
                        _selectedSubModule = value;
                        NotifyPropertyChanged("SelectedSubModule");
                        // The page's numeric value is kept per module type, the same store the
                        // constructor reads back through GetSubModule.
                        _settings.LastSubModule[ModuleType.Settings] = (int)value;
                        _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
                    });
                }
            }
        }

        #region Constructor

        [ImportingConstructor]
        public DefaultViewModel(
            IMessenger messenger, IAdminServiceSettings serviceSettings, IAdminSettings settings, IModuleContextService moduleService)
        {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            _moduleService = moduleService;
            _settings = settings;
            // The starting pages depend on what all connected servers can do. The AntiSpam page
            // appears if any server has AntiSpam.
            Modules = new ObservableCollectionEx<SettingsModule>();

            // Client Settings
            if (_serviceSettings.Server.Values.Any(s => s.Capabilities.HasFlag(Capabilities.CoreFeatures)))
            {
                Modules.Add(SettingsModule.Settings);
                Modules.Add(SettingsModule.Monitor);
                Modules.Add(SettingsModule.EMail);
                Modules.Add(SettingsModule.Web);
            }

            // AntiSpam Settings
            if (_serviceSettings.Server.Values.Any(s => s.Capabilities.HasFlag(Capabilities.AntiSpam)))
            {
                Modules.Add(SettingsModule.AntiSpam);
            }

            // Sets the field rather than the property, so construction triggers no save check,
            // notification or event; SettingsModule.Settings is passed as the fallback page.
            _selectedSubModule = settings.GetSubModule(ModuleType.Settings, Modules, SettingsModule.Settings);

            View = new DefaultView
            {
                DataContext = this
            };
        }

        #endregion Constructor

        #region IAttachable Members

        public void Attach()
        {
            _messenger.Publish(new SubModuleChangedEvent(_selectedSubModule));
            _messenger.Publish(new ItemsEvent(-1, -1));
            _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Module));
            // Subscription happens after the current state is published, and must be undone by
            // Dettach to stop the handler running once the module is left.
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void Dettach()
        {
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        #endregion IAttachable Members

        #region Events

        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            if (e == null)
            {
                return;
            }

            // The membership check keeps the AntiSpam page from being added twice.
            if (!Modules.Contains(SettingsModule.AntiSpam))
            {
                // For example, if the selection covers servers A and B and only B has AntiSpam,
                // the page is added.
                if (e.Param.ServerNames.Any(item => _serviceSettings.HasCapabilities(item, Capabilities.AntiSpam)))
                {
                    Modules.Add(SettingsModule.AntiSpam);
                }
            }
            else
            {
                if (!e.Param.ServerNames.Any(item => _serviceSettings.HasCapabilities(item, Capabilities.AntiSpam)))
                {
                    // Leaves the AntiSpam page before removing it, so the selection never points at
                    // a page that is no longer listed.
                    if (SelectedSubModule == SettingsModule.AntiSpam)
                    {
                        // AntiSpam is still in Modules at this point, so the list is not empty
                        // when First is called.
                        SelectedSubModule = Modules.First();
                    }

                    Modules.Remove(SettingsModule.AntiSpam);
                }
            }

            // Keeps the module service's current page when it is a settings page still listed;
            // otherwise falls back to the first listed page.
            if (_moduleService.CurrentSubModule is SettingsModule && Modules.Contains((SettingsModule)_moduleService.CurrentSubModule))
            {
                SelectedSubModule = (SettingsModule)_moduleService.CurrentSubModule;
            }
            else
            {
                // First throws if Modules is empty, as it is when no server offers any settings
                // page.
                SelectedSubModule = Modules.First();
            }

            // Enabled when the selection holds any Windows, Linux or Mac nodes, or when the
            // current node's type can have children.
            IsEnabled = e.Param.SelectedWindowsLinuxMacNodes.Any() || e.Param.Current.Type.CanHaveChildren();
        }

        #endregion Events
    }
}
