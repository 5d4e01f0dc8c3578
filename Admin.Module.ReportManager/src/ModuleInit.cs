/*
 * Registers the report manager as a single shared MEF module. Initializing it runs the report
 * manager controller, and its view comes from the default view model; both are resolved from the
 * same composition resolver.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.PresentationModels;
using System;
using System.ComponentModel.Composition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager
{
    [Export("ReportManager", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ModuleInit : IModule, IModulePresentation
    {
        private readonly ICompositionResolver _container;

        public object View => _container.Resolve<IDefaultViewModel>().View;

        /// <summary>
        /// Returns null for every key, so this module exposes no sub-views.
        /// </summary>
        public object this[Enum module] => null;

        public ModuleInit()
        {
            _container = CompositionResolver.Instance;
        }

        public void Initialize()
        {
            _container.Resolve<IReportManagerController>().Run();
        }
    }
}
