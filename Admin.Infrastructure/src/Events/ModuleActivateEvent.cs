/*
 * Pairs any enum value that identifies a module with an active flag; all properties stay settable,
 * and Tag remains null unless it is assigned.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ModuleActivateEvent
    {
        public Enum Module { get; set; }
        public bool IsActive { get; set; }
        public object Tag { get; set; }

        public ModuleActivateEvent(Enum module, bool isActive)
        {
            Module = module;
            IsActive = isActive;
        }
    }
}
