using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers
{
    /// <summary>
    /// Message published to switch the visible server section.
    /// </summary>
    public class ServerSubModuleChangedEvent
    {
        public ServerModule Module { get; private set; }

        public ServerSubModuleChangedEvent(ServerModule module)
        {
            Module = module;
        }
    }
}
