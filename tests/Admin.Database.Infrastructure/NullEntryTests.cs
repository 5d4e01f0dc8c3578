/*
 * Covers null entries. UnorderedSequenceEqual counts null as an ordinary element: order doesn't
 * matter, but how often each value occurs does. A tenant converted from a contract without login
 * users can still be cloned, and its LoginUsers stays null.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.DatabaseInfrastructure
{
    public class NullEntryTests
    {
        [Fact]
        public void UnorderedSequenceEqual_CountsNullEntriesLikeAnyOther()
        {
            var a = new List<string> { "a", null, "b" };

            Assert.True(a.UnorderedSequenceEqual(new List<string> { null, "b", "a" }));
            // Every entry of the second list occurs in the first, yet the result is false because
            // the second list has "b" twice and no null.
            Assert.False(a.UnorderedSequenceEqual(new List<string> { "a", "b", "b" }));
        }

        [Fact]
        public void TenantWithoutLoginUsers_ConvertsAndClones()
        {
            var tenant = TenantItem.Convert(new TenantContract { Id = 4, Name = "branch", LoginUsers = null }, "mms1");

            var clone = tenant.Clone();

            Assert.Equal("branch", clone.Name);
            Assert.Null(clone.LoginUsers);
        }
    }
}
