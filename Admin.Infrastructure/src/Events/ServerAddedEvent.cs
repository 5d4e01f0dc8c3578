/*
 * Carries a list of server names, keeping the caller's list itself rather than a copy.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class ServerAddedEvent
    {
        public List<string> AddedServers { get; private set; }

        public ServerAddedEvent(List<string> addedServers)
        {
            AddedServers = addedServers;
        }
    }
}
