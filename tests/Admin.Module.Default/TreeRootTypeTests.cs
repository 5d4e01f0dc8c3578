using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ModuleDefault
{
    public class TreeRootTypeTests
    {
        /// <summary>
        /// AddTreeRootNode gives the master admin MmsGroup*Root and an admin AdminGroup*: the master
        /// admin's roots are the ones GetChildren lists the servers for, the admin's stay the
        /// server's tree roots (10001, which 015 reads raw, and 10002).
        /// </summary>
        [Fact]
        public void MasterAdminRootsListTheServersAndAdminRootsKeepTheServersValues()
        {
            Assert.Equal(TabNetgroup.NetgroupType.RootList, TabNetgroup.NetgroupType.MmsGroupClientRoot);
            Assert.Equal(TabNetgroup.NetgroupType.ServerList, TabNetgroup.NetgroupType.MmsGroupServerRoot);
            Assert.Equal(10002, (int)TabNetgroup.NetgroupType.AdminGroupClient);
            Assert.Equal(10001, (int)TabNetgroup.NetgroupType.AdminGroupServer);
        }
    }
}
