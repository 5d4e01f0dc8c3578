/*
 * Plugs the firewall section into the admin shell: the host asks for it under the "Firewall"
 * contract, calls Initialize to start the firewall controller, and then pulls views from it. Every
 * view is fetched from the shared composition resolver at the moment it is asked for, so the
 * module keeps no view state of its own.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Controllers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall
{
    /// <summary>
    /// Shared creation policy makes the container hand out a single instance of this module for the
    /// contract.
    /// </summary>
    [Export("Firewall", typeof(IModule))]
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

        public object this[Enum module]
        {
            get
            {
                object view = null;
                // Keys of any other enum type, and FirewallModule values without a case below,
                // fall through and yield null.
                if (module is FirewallModule)
                {
                    switch ((FirewallModule)module)
                    {
                        case FirewallModule.DetailTabFirewallOverview:
                            var overviewPresenter = _container.Resolve<IOverviewViewModel>();
                            if (overviewPresenter != null)
                                view = overviewPresenter.View;
                            break;
                        case FirewallModule.DetailTabFirewallRuleSets:
                            var ruleSetsPresenter = _container.Resolve<IRuleSetsViewModel>();
                            if (ruleSetsPresenter != null)
                                view = ruleSetsPresenter.View;
                            break;
                    }
                }

                return view;
            }
        }

        public void Initialize()
        {
            _container.Resolve<IFirewallController>().Run();
        }
    }
}
