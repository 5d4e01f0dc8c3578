using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default
{
    /// <summary>
    /// Exported under the contract name "Default", the module Bootstrapper loads first; the Shared
    /// policy gives one instance per container.
    /// </summary>
    [Export("Default", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ModuleInit : IModule
    {
        private readonly ICompositionResolver _container;

        public ModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        /// <summary>
        /// Puts the menu, the module tabs, the client tree and the notification bar into the
        /// shell's regions. A login makes the tree load the logged-in servers and starts the
        /// notification bar; a logout stops it. A module change shows the chosen module.
        /// </summary>
        public void Initialize()
        {
            var regionManager = _container.Resolve<IViewRegionManager>();
            regionManager.Set(RegionNames.DefaultMenu, _container.Resolve<IDefaultMenuViewModel>().View);
            regionManager.Set(RegionNames.ModuleSelector, _container.Resolve<IModuleSelectorViewModel>().View);
            regionManager.Set(RegionNames.ClientsTree, _container.Resolve<IClientsTreeViewModel>().View);
            regionManager.Set(RegionNames.NotificationBar, _container.Resolve<INotificationBarViewModel>().View);

            var messenger = _container.Resolve<IMessenger>();
            messenger.Subscribe<LoginEvent>(OnLogin);
            messenger.Subscribe<LogOutEvent>(OnLogout);
            messenger.Subscribe<ModuleChangedEvent>(OnModuleChanged);
        }

        private void OnLogin(LoginEvent e)
        {
            _container.Resolve<IMessenger>().Publish(new InitViewEvent(e.LoginData));
            _container.Resolve<INotificationBarViewModel>().StartTimer();
        }

        private void OnLogout(LogOutEvent e)
        {
            _container.Resolve<INotificationBarViewModel>().StopTimer();
        }

        /// <summary>
        /// Loads the module a tab or the notification bar asks for and shows its view, or the view
        /// of the requested sub-module (then recorded as the current one), in the default view
        /// region. A module that cannot be loaded is shown as the "Error" module with the error's
        /// message; null empties the region.
        /// </summary>
        private void OnModuleChanged(ModuleChangedEvent e)
        {
            var regionManager = _container.Resolve<IViewRegionManager>();
            var moduleService = _container.Resolve<IModuleContextService>();
            moduleService.ActivateCurrentModule(false, null);
            if (e?.Module == null)
            {
                regionManager.Dettach(RegionNames.DefaultView);
                return;
            }

            var key = GetModuleKey(e.Module.Value);
            try
            {
                _container.Resolve<IModuleManager>().LoadModule(key, info =>
                {
                    if (info.Error != null)
                    {
                        ShowError(info.Error.Message);
                        return;
                    }

                    var module = _container.Resolve<IModule>(key) as IModulePresentation;
                    moduleService.CurrentModule = e.Module.Value;
                    if (e.SubModule != null)
                        moduleService.CurrentSubModule = e.SubModule;
                    regionManager.Set(RegionNames.DefaultView, e.SubModule != null ? module?[e.SubModule] : module?.View);
                    moduleService.ActivateCurrentModule(true, null);
                    // A sub-module's view shown without its module's pages is given the tree
                    // selection here, as a page change would give it.
                    if (e.SubModule != null)
                        moduleService.ActivateCurrentSubModule(true, null);
                }, e.SubModule);
            }
            catch (KeyNotFoundException ex)
            {
                ShowError(ex.Message);
            }
        }

        private void ShowError(string message)
        {
            _container.Resolve<IModuleManager>().LoadModule("Error", info =>
            {
                _container.Resolve<IErrorViewModel>().ErrorText = message;
                var module = _container.Resolve<IModule>("Error") as IModulePresentation;
                _container.Resolve<IViewRegionManager>().Set(RegionNames.DefaultView, module?.View);
            });
        }

        /// <summary>
        /// Bootstrapper registers each module under the name of its ModuleType member; the names
        /// the tabs use are declared later with the same value, so the first name is the key.
        /// </summary>
        private static string GetModuleKey(ModuleType module)
        {
            return typeof(ModuleType).GetFields(BindingFlags.Public | BindingFlags.Static)
                .First(field => (ModuleType)field.GetValue(null) == module).Name;
        }
    }
}
