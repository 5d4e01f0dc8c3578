using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Controllers
{
    /// <summary>
    /// Published by a firewall page to ask DefaultViewModel for another page, e.g. the rule sets
    /// with Tag true to open the new rule set dialog there.
    /// </summary>
    public class ModuleChangeEvent
    {
        public FirewallModule Module { get; private set; }

        public object Tag { get; private set; }

        public ModuleChangeEvent(FirewallModule module, object tag)
        {
            Module = module;
            Tag = tag;
        }
    }
}
