/*
 * Wraps one IDParam, stored by reference in the constructor and read-only afterwards.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class SelectClientTreeItemEvent
    {
        public IDParam IDParam { get; private set; }

        public SelectClientTreeItemEvent(IDParam id)
        {
            IDParam = id;
        }
    }
}
