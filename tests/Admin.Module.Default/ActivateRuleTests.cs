using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ModuleDefault
{
    public class ActivateRuleTests
    {
        /// <summary>
        /// The tree lists "activate" for Windows/Linux/Mac nodes, ActivateCommand accepts the
        /// unassigned containers, and OnActivate goes on only for GROUP and TENANT.
        /// </summary>
        [Fact]
        public void ActivateIsListedForAGroupThatTheCommandAndTheActivationAccept()
        {
            Assert.True(TabNetgroup.NetgroupType.UnassignedContainer.IsWindowsLinuxMacNode());
            Assert.Equal(TabNetgroup.NetgroupType.GROUP, TabNetgroup.NetgroupType.UnassignedContainer);
            Assert.Equal(TabNetgroup.NetgroupType.TENANT, TabNetgroup.NetgroupType.UnassignedTenantContainer);
        }
    }
}
