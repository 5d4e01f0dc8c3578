/*
 * Carries a server name together with an MmsRequestError; the constructor sets both values once,
 * and subscribers can only read them afterwards.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class AdminServiceEvent
    {
        public string Server { get; private set; }
        public MmsRequestError Error { get; private set; }

        public AdminServiceEvent(string server, MmsRequestError error)
        {
            this.Server = server;
            Error = error;
        }
    }
}
