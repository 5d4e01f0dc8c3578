/*
 * Replaces the statistic page in the main area whenever a sub-module change event arrives, once
 * Run has subscribed. Each switch deactivates the current sub module and asks the "Statistic"
 * module's indexer for the new page's view. It places that view in the named region, then makes
 * the new sub module current and active.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Controllers
{
    /// <summary>
    /// Puts the view of the selected statistic page into the region of the module's DefaultView.
    /// </summary>
    [Export(typeof(IStatisticController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class StatisticViewController : IStatisticController
    {
        /// <summary>
        /// The region key into which every statistic page view is set.
        /// </summary>
        public const string RegionName = "Statistic_Region_DefaultView";

        private readonly ICompositionResolver _container;
        private readonly IViewRegionManager _regionManager;
        private readonly IMessenger _messenger;
        private readonly IModuleContextService _moduleService;

        [ImportingConstructor]
        public StatisticViewController(IViewRegionManager regionManager, IMessenger messenger, IModuleContextService moduleService)
        {
            _container = CompositionResolver.Instance;
            _regionManager = regionManager;
            _messenger = messenger;
            _moduleService = moduleService;
        }

        public void Run()
        {
            _messenger.Subscribe<SubModuleChangedEvent>(ChangeSubModule);
        }

        public void ChangeSubModule(SubModuleChangedEvent e)
        {
            // The old sub module is deactivated while it is still CurrentSubModule, and the new
            // one is activated only after CurrentSubModule changes, so both calls see the matching
            // sub module.
            _moduleService.ActivateCurrentSubModule(false, null);

            var module = _container.Resolve<IModule>("Statistic") as IModulePresentation;
            // The region receives null if the resolved module is not an IModulePresentation or has
            // no view for e.Module.
            _regionManager.Set(RegionName, module?[e.Module]);

            _moduleService.CurrentSubModule = e.Module;
            _moduleService.ActivateCurrentSubModule(true, null);
        }
    }
}
