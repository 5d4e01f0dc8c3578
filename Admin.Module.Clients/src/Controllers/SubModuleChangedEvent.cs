using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Controllers
{
    /// <summary>
    /// Published by DefaultViewModel to switch the visible clients page.
    /// </summary>
    public class SubModuleChangedEvent
    {
        public ClientsModule Module { get; private set; }

        public SubModuleChangedEvent(ClientsModule module)
        {
            Module = module;
        }
    }
}
