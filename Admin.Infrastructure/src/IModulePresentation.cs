/*
 * Exposes a module's view, plus an object for each enum key.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure
{
    public interface IModulePresentation
    {
        object View { get; }
        object this[Enum module] { get; }
    }
}
