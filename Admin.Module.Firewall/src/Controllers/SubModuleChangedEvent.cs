using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Controllers
{
    /// <summary>
    /// Published by DefaultViewModel to switch the visible firewall page. Tag is handed on to the
    /// page's ModuleActivateEvent.
    /// </summary>
    public class SubModuleChangedEvent
    {
        public FirewallModule Module { get; private set; }

        public object Tag { get; private set; }

        public SubModuleChangedEvent(FirewallModule module, object tag)
        {
            Module = module;
            Tag = tag;
        }
    }
}
