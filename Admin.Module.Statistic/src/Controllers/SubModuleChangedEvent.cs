using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Controllers
{
    /// <summary>
    /// Published by DefaultViewModel to switch the visible statistic page.
    /// </summary>
    public class SubModuleChangedEvent
    {
        public StatisticModule Module { get; private set; }

        public SubModuleChangedEvent(StatisticModule module)
        {
            Module = module;
        }
    }
}
