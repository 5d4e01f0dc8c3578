using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Controllers
{
    /// <summary>
    /// Published by DefaultViewModel to switch the visible Exchange page.
    /// </summary>
    public class SubModuleChangedEvent
    {
        public ExchangeSettingsModule Module { get; private set; }

        public SubModuleChangedEvent(ExchangeSettingsModule module)
        {
            Module = module;
        }
    }
}
