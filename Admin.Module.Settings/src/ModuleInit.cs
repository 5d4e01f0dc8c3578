/*
 * Exposes the settings module to the host through composition: the host can run its controller,
 * read a default view, or ask for a view by a SettingsModule value. Every view model and the
 * controller are resolved on demand from the static CompositionResolver.Instance rather than
 * injected through the constructor, so each read of View or the indexer goes back to the resolver.
 */
using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings
{
    /// <summary>
    /// The Shared creation policy makes the container hand out one ModuleInit instance, exported as
    /// IModule under the "Settings" contract name.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared), Export("Settings", typeof (IModule))]
    public sealed class ModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public ModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        public object View
        {
            get { return _container.Resolve<IDefaultViewModel>().View; }
        }

        /// <summary>
        /// Returns null for an enum of another type, for a SettingsModule value with no case below,
        /// or when the resolver yields no view model.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                object view = null;
                // The type check has to come first, because casting an Enum of another type to
                // SettingsModule would throw.
                if (module is SettingsModule)
                {
                    switch ((SettingsModule) module)
                    {
                        case SettingsModule.Settings:
                            var vmSettings = _container.Resolve<ISettingsViewModel>();

                            if (vmSettings != null)
                                view = vmSettings.View;
                            break;

                        case SettingsModule.Monitor:
                            var vmMonitor = _container.Resolve<IMonitorViewModel>();

                            if (vmMonitor != null)
                                view = vmMonitor.View;
                            break;

                        case SettingsModule.EMail:
                            var vmEMail = _container.Resolve<IEMailViewModel>();

                            if (vmEMail != null)
                                view = vmEMail.View;
                            break;

                        case SettingsModule.Web:
                            var vmWeb = _container.Resolve<IWebViewModel>();

                            if (vmWeb != null)
                                view = vmWeb.View;
                            break;

                        case SettingsModule.AntiSpam:
                            var vmAntiSpam = _container.Resolve<IAntiSpamViewModel>();

                            if (vmAntiSpam != null)
                                view = vmAntiSpam.View;
                            break;
                    }
                }

                return view;
            }
        }

        /// <summary>
        /// Resolves the settings controller and runs it at once; no reference is kept, so the
        /// controller's lifetime rests with the resolver.
        /// </summary>
        public void Initialize()
        {
            var controller = _container.Resolve<ISettingsController>();

            controller.Run();
        }
    }
}
