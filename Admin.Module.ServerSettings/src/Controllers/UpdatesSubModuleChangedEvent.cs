using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers
{
    /// <summary>
    /// Message published to switch the visible updates section.
    /// </summary>
    public class UpdatesSubModuleChangedEvent
    {
        public UpdatesModule Module { get; private set; }

        public UpdatesSubModuleChangedEvent(UpdatesModule module)
        {
            Module = module;
        }
    }
}
