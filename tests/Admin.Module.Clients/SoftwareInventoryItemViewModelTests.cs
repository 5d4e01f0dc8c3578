/*
 * Checks that SoftwareInventoryItemViewModel.UniqueID joins the item ID and the server name, so 12
 * and srv give 12srv, and equal IDs from two servers stay distinct.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Clients
{
    public class SoftwareInventoryItemViewModelTests
    {
        [Fact]
        public void UniqueIDTellsEqualIDsOfDifferentServersApart()
        {
            // UniqueID works with the second constructor argument left null.
            var a = new SoftwareInventoryItemViewModel(new SoftwareInventoryItem { ID = 12, ServerName = "srv" }, null);
            var b = new SoftwareInventoryItemViewModel(new SoftwareInventoryItem { ID = 12, ServerName = "mms" }, null);

            Assert.Equal("12srv", a.UniqueID);
            Assert.NotEqual(a.UniqueID, b.UniqueID);
        }
    }
}
