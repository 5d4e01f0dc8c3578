using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux
{
    /// <summary>
    /// Exported under the contract name "Squid" as a shared part, so every lookup of this module
    /// gets the same instance. Squid has one page, so the module's view is that page.
    /// </summary>
    [Export("Squid", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class SquidModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public SquidModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        public object View
        {
            get { return _container.Resolve<ISquidCommonViewModel>().View; }
        }

        /// <summary>
        /// Returns null for an enum that is not a SquidModule and when the view model resolves to
        /// null.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                if (module is SquidModule)
                {
                    switch ((SquidModule) module)
                    {
                        case SquidModule.Common:
                            return _container.Resolve<ISquidCommonViewModel>()?.View;
                    }
                }

                return null;
            }
        }

        public void Initialize()
        {
        }
    }
}
