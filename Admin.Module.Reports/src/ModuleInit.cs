/*
 * Exports the shared "Reports" module, which hands out its views by resolving view models from the
 * singleton composition resolver captured at construction. View gives the default view model's
 * view. The indexer maps a ReportsModule value to the Reports or Logs view model's view and
 * returns null for anything else. Initialize resolves the reports controller and runs it.
 */
using System;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports
{
    [Export("Reports", typeof(IModule))]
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
                object moduleView = null;
                // An Enum of another type, or a ReportsModule value with no case below, falls
                // through and yields null.
                if (module is ReportsModule)
                {
                    var rm = (ReportsModule) module;

                    switch (rm)
                    {
                        case ReportsModule.Reports:
                            {
                                var vm = _container.Resolve<IReportsViewModel>();
                                // A null view model leaves moduleView null, so callers must accept
                                // a null view.
                                if (vm != null) moduleView = vm.View;
                                break;
                            }
                        case ReportsModule.Logs:
                            {
                                var vm = _container.Resolve<ILogsViewModel>();
                                if (vm != null)
                                    moduleView = vm.View;

                                break;
                            }
                    }
                }
                return moduleView;
            }
        }

        public void Initialize()
        {
            // Resolving the controller here rather than in the constructor means it is only
            // created and run when the host initializes the module.
            _container.Resolve<IReportsController>().Run();
        }
    }
}
