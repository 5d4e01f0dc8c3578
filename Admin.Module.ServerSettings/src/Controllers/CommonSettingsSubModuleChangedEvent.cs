using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers
{
    /// <summary>
    /// Message published to switch the visible server settings section.
    /// </summary>
    public class CommonSettingsSubModuleChangedEvent
    {
        public ServerSettingsModule Module { get; private set; }

        public CommonSettingsSubModuleChangedEvent(ServerSettingsModule module)
        {
            Module = module;
        }
    }
}
