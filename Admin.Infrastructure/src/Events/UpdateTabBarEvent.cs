/*
 * Carries an optional ModuleType; the class is not sealed, and Module stays settable after
 * construction.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public class UpdateTabBarEvent
    {
        public ModuleType? Module { get; set; }

        public UpdateTabBarEvent(ModuleType? module)
        {
            Module = module;
        }
    }
}
