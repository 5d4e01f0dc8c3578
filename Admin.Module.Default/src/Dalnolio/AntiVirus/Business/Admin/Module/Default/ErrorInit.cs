using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default
{
    /// <summary>
    /// Exported under the contract name "Error": the view shown in place of a module that could
    /// not be loaded. The Shared policy gives one instance per container.
    /// </summary>
    [Export("Error", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ErrorInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public ErrorInit()
        {
            _container = CompositionResolver.Instance;
        }

        public void Initialize()
        {
        }

        public object View
        {
            get { return _container.Resolve<IErrorViewModel>().View; }
        }

        /// <summary>
        /// The error module has no sub-modules, so every key gives null.
        /// </summary>
        public object this[Enum module]
        {
            get { return null; }
        }
    }
}
