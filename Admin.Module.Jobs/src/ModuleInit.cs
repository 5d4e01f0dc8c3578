/*
 * Makes the jobs module available to the host through a MEF export. Its only real content is View,
 * which is looked up through the composition resolver each time it is read. The enum indexer and
 * Initialize add no behaviour.
 */
using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs
{
    /// <summary>
    /// Exported as IModule under the contract name "Jobs". The Shared policy makes the container
    /// create a single instance and reuse it.
    /// </summary>
    [Export("Jobs", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;
        /// <summary>
        /// Initializes a new instance of the ModuleInit class.
        /// </summary>
        public ModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        /// <summary>
        /// Returns View for main header
        /// </summary>
        public object View
        {
            // The view model is resolved again on every read, so the result is whatever view the
            // resolver currently supplies for IDefaultViewModel.
            get { return _container.Resolve<IDefaultViewModel>().View; }
        }

        /// <summary>
        /// Returns null.
        /// </summary>
        public object this[Enum module]
        {
            // Returns null for every enum value.
            get { return null; }
        }

        public void Initialize()
        {
        }
    }
}
