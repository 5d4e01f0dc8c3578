/*
 * Exposes the policy manager as a MEF-exported module: Initialize starts the policy manager
 * controller, View returns the default page, and the indexer returns the page for one policy area.
 * The controller and every view model are resolved on demand from the composition resolver
 * captured at construction, so the module keeps no other state.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.PresentationModels;
using System;
using System.ComponentModel.Composition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager
{
    /// <summary>
    /// Exported under the contract name PolicyManager, and the Shared creation policy makes a
    /// container hand out a single instance of this class.
    /// </summary>
    [Export("PolicyManager", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ModuleInit : IModule, IModulePresentation
    {
        #region Fields

        private readonly ICompositionResolver _container;

        #endregion

        #region Ctor


        public ModuleInit()
        {
            _container = CompositionResolver.Instance;
        }
        #endregion

        #region IModule Member


        public object View
        {
            // Reads View straight off the resolved default view model, so that view model must
            // resolve to a non-null instance.
            get { return _container.Resolve<IDefaultViewModel>().View; }
        }

        /// <summary>
        /// Any enum other than PolicyManagerModule, a PolicyManagerModule value without a case
        /// below, or a view model that resolves to null yields null.
        /// </summary>
        public object this[Enum module]
        {
            get
            {
                object curView = null;

                if (module is PolicyManagerModule)
                {
                    PolicyManagerModule currModule = (PolicyManagerModule)module;
                    // Each case resolves its own view model interface and returns that model's
                    // View; for example, DeviceControl resolves IDeviceControlViewModel.
                    switch (currModule)
                    {
                        case PolicyManagerModule.Application:
                            IApplicationControlViewModel applicationControlView = _container.Resolve<IApplicationControlViewModel>();
                            if (applicationControlView != null)
                            {
                                curView = applicationControlView.View;
                            }

                            break;
                        case PolicyManagerModule.DeviceControl:
                            IDeviceControlViewModel deviceControlView = _container.Resolve<IDeviceControlViewModel>();
                            if (deviceControlView != null)
                            {
                                curView = deviceControlView.View;
                            }

                            break;
                        case PolicyManagerModule.Content:
                            IContentControlViewModel contentControlView = _container.Resolve<IContentControlViewModel>();
                            if (contentControlView != null)
                            {
                                curView = contentControlView.View;
                            }

                            break;
                        case PolicyManagerModule.Internet:
                            IInternetControlViewModel internetControlView = _container.Resolve<IInternetControlViewModel>();

                            if (internetControlView != null)
                            {
                                curView = internetControlView.View;
                            }

                            break;
                    }
                }
                return curView;
            }
        }

        public void Initialize()
        {
            // Resolves the controller and calls Run on it each time Initialize is called.
            _container.Resolve<IPolicyManagerController>().Run();
        }

        #endregion
    }
}
