using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager
{
    /// <summary>
    /// Exported under the contract name "ExchangeSettings" as a shared part, so every lookup of
    /// this module gets the same instance.
    /// </summary>
    [Export("ExchangeSettings", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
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
        /// Returns null for an enum that is not an ExchangeSettingsModule and when the view model
        /// resolves to null.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                if (module is ExchangeSettingsModule)
                {
                    switch ((ExchangeSettingsModule) module)
                    {
                        case ExchangeSettingsModule.Settings:
                            return _container.Resolve<ISettingsViewModel>()?.View;
                        case ExchangeSettingsModule.AntiSpam:
                            return _container.Resolve<IAntiSpamViewModel>()?.View;
                    }
                }

                return null;
            }
        }

        public void Initialize()
        {
            _container.Resolve<IExchangeSettingsController>().Run();
        }
    }
}
