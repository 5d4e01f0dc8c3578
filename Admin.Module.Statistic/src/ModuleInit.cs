using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic
{
    /// <summary>
    /// Exported under the contract name "Statistic" as a shared part, so every lookup of this module
    /// gets the same instance.
    /// </summary>
    [Export("Statistic", typeof(IModule))]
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
        /// Returns null for an enum that is not a StatisticModule and when the view model resolves
        /// to null.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                if (module is StatisticModule)
                {
                    switch ((StatisticModule) module)
                    {
                        case StatisticModule.Clients:
                            return _container.Resolve<IClientsViewModel>()?.View;
                        case StatisticModule.VirusHitlist:
                            return _container.Resolve<IHitlistVirusViewModel>()?.View;
                        case StatisticModule.SenderHitlist:
                            return _container.Resolve<IHitlistSenderViewModel>()?.View;
                        case StatisticModule.ClientHitlist:
                            return _container.Resolve<IHitlistClientsViewModel>()?.View;
                    }
                }

                return null;
            }
        }

        public void Initialize()
        {
            _container.Resolve<IStatisticController>().Run();
        }
    }
}
