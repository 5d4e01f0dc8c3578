using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Controllers
{
    /// <summary>
    /// Published by DefaultViewModel to switch the visible patching page.
    /// </summary>
    public class SubModuleChangedEvent
    {
        public PatchingModule Module { get; private set; }

        public SubModuleChangedEvent(PatchingModule module)
        {
            Module = module;
        }
    }
}
