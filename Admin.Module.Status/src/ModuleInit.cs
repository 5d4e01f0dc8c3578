/*
 * Registers the Status module with MEF under the contract name "Status" as one shared IModule. It
 * hands the shell its view by asking the composition resolver for the dashboard view model each
 * time View is read.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels;
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status
{
    [Export("Status", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public ModuleInit()
        {
            // The resolver is taken from CompositionResolver.Instance at construction, and View
            // uses it later.
            _container = CompositionResolver.Instance;
        }

        public void Initialize()
        {
        }

        // module UI
        public object View { get { return _container.Resolve<IDashboardViewModel>().View; } }

        /// <summary>
        /// This module offers no sub-views: the indexer returns null for every key.
        /// </summary>
        public object this[Enum module]
        {
            get { return null; }
        }
    }
}
