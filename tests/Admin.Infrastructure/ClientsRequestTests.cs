using Xunit;
using R = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events.NotificationBarRequestType;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    public class ClientsRequestTests
    {
        /// <summary>
        /// The bar sends Clients and UnAuthClients to the Clients module (NotificationBarViewModel);
        /// the overview filters only for what OverviewViewModel (ProtectionStateUnprotected/Old) and
        /// OverviewView (ObsoleteClients/OldSignatures) both read, each request its own way.
        /// </summary>
        [Fact]
        public void EachClientsRequestOfTheBarPassesBothOverviewReaders()
        {
            foreach (var t in new[] { R.Clients, R.UnAuthClients })
            {
                Assert.Contains(t, new[] { R.ProtectionStateUnprotected, R.ProtectionStateOld });
                Assert.Contains(t, new[] { R.ObsoleteClients, R.OldSignatures });
            }
        }
    }
}
