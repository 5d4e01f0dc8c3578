using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers
{
    /// <summary>
    /// Shows the view of the chosen ServerModule section in the region of the module's frame. Shared
    /// policy gives a single controller instance per container.
    /// </summary>
    [Export(typeof(IServerController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ServerController : IServerController
    {
        public const string RegionName = "Server_Region_DefaultView";

        private readonly ICompositionResolver _container;
        private readonly IViewRegionManager _regionManager;
        private readonly IMessenger _messenger;
        private readonly IModuleContextService _moduleService;

        [ImportingConstructor]
        public ServerController(IViewRegionManager regionManager, IMessenger messenger, IModuleContextService moduleService)
        {
            _container = CompositionResolver.Instance;
            _regionManager = regionManager;
            _messenger = messenger;
            _moduleService = moduleService;
        }

        public void Run()
        {
            _messenger.Subscribe<ServerSubModuleChangedEvent>(ChangeSubModule);
        }

        public void ChangeSubModule(ServerSubModuleChangedEvent e)
        {
            // The old section is deactivated before the view swap; the new one is recorded before
            // activation, so activation sees it as current.
            _moduleService.ActivateCurrentSubModule(false, null);

            var module = _container.Resolve<IModule>("Server") as IModulePresentation;
            _regionManager.Set(RegionName, module?[e.Module]);

            _moduleService.CurrentSubModule = e.Module;
            _moduleService.ActivateCurrentSubModule(true, null);
        }
    }
}
