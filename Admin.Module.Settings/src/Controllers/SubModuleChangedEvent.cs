using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Controllers
{
    /// <summary>
    /// Published by DefaultViewModel to switch the visible settings page.
    /// </summary>
    public class SubModuleChangedEvent
    {
        public SettingsModule Module { get; private set; }

        public SubModuleChangedEvent(SettingsModule module)
        {
            Module = module;
        }
    }
}
