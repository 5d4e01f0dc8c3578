/*
 * Carries a list of LoginData; the constructor copies the given sequence with ToList, so later
 * changes to the source do not show up here.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ClientTreeServerAddedEvent
    {
        public List<LoginData> Logins { get; private set; }

        public ClientTreeServerAddedEvent(IEnumerable<LoginData> logins)
        {
            Logins = logins.ToList();
        }
    }
}
