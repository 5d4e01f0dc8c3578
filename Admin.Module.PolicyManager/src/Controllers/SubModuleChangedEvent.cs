using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Controllers
{
    /// <summary>
    /// Published by DefaultViewModel to switch the visible policy manager page.
    /// </summary>
    public class SubModuleChangedEvent
    {
        public PolicyManagerModule Module { get; private set; }

        public SubModuleChangedEvent(PolicyManagerModule module)
        {
            Module = module;
        }
    }
}
