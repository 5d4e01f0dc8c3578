using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers
{
    /// <summary>
    /// Shows the view of the chosen UpdatesModule section in the region of the module's frame. Shared
    /// policy gives a single controller instance per container.
    /// </summary>
    [Export(typeof(IUpdatesController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class UpdatesController : IUpdatesController
    {
        public const string RegionName = "Updates_Region_DefaultView";

        private readonly ICompositionResolver _container;
        private readonly IViewRegionManager _regionManager;
        private readonly IMessenger _messenger;
        private readonly IModuleContextService _moduleService;

        [ImportingConstructor]
        public UpdatesController(IViewRegionManager regionManager, IMessenger messenger, IModuleContextService moduleService)
        {
            _container = CompositionResolver.Instance;
            _regionManager = regionManager;
            _messenger = messenger;
            _moduleService = moduleService;
        }

        public void Run()
        {
            _messenger.Subscribe<UpdatesSubModuleChangedEvent>(ChangeSubModule);
        }

        public void ChangeSubModule(UpdatesSubModuleChangedEvent e)
        {
            // The old section is deactivated before the view swap; the new one is recorded before
            // activation, so activation sees it as current.
            _moduleService.ActivateCurrentSubModule(false, null);

            var module = _container.Resolve<IModule>("Updates") as IModulePresentation;
            _regionManager.Set(RegionName, module?[e.Module]);

            _moduleService.CurrentSubModule = e.Module;
            _moduleService.ActivateCurrentSubModule(true, null);
        }
    }
}
