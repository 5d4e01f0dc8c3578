/*
 * Switches the Exchange page shown in RegionName. After Run subscribes it, each
 * SubModuleChangedEvent reaches ChangeSubModule, which deactivates the current sub-module, shows
 * the ExchangeSettings module's view for the event's page, records that page as current and
 * activates it.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Controllers
{
    /// <summary>
    /// Puts the view of the selected Exchange page into the region of the module's DefaultView.
    /// </summary>
    [Export(typeof(IExchangeSettingsController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ExchangeSettingsController : IExchangeSettingsController
    {
        public const string RegionName = "ExchangeSettings_Region_DefaultView";

        private readonly ICompositionResolver _container;
        private readonly IViewRegionManager _regionManager;
        private readonly IMessenger _messenger;
        private readonly IModuleContextService _moduleService;

        [ImportingConstructor]
        public ExchangeSettingsController(IViewRegionManager regionManager, IMessenger messenger, IModuleContextService moduleService)
        {
            // Only used to find the module by contract name at each page change.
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
            // Runs before CurrentSubModule is overwritten, so the page being left is the one
            // deactivated.
            _moduleService.ActivateCurrentSubModule(false, null);

            var module = _container.Resolve<IModule>("ExchangeSettings") as IModulePresentation;
            // The module's indexer gives null for a page it does not map, and the lookup gives
            // null when the module is not found; the region then gets null.
            _regionManager.Set(RegionName, module?[e.Module]);

            _moduleService.CurrentSubModule = e.Module;
            _moduleService.ActivateCurrentSubModule(true, null);
        }
    }
}
