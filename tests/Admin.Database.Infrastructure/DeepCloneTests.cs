/*
 * A data-driven test that DeepClone copies values while leaving no nested object shared between an
 * item and its clone. Cases yields pairs of a label and a check, and the theory runs each check. A
 * check builds an original with nested lists or objects, clones it and confirms the values came
 * over. It then changes the clone's inner objects and asserts that the original kept its values.
 * Covering a further item type takes one more Case.
 */
using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.DatabaseInfrastructure
{
    public class DeepCloneTests
    {
        /// <summary>
        /// Each case clones an item, changes the nested state of the clone and checks that the
        /// original keeps its values.
        /// </summary>
        public static IEnumerable<object[]> Cases()
        {
            yield return Case("WebContentSettings", () =>
            {
                var original = new WebContentSettings
                {
                    AskNotify = true,
                    Categories = new List<WebContentCategoryItem> { new WebContentCategoryItem { CategoryTag = "games", IsEnabled = true } },
                    ListItems = new List<ContentControlListEntry> { new ContentControlListEntry { Url = "example.org" } }
                };
                var clone = original.DeepClone();
                Assert.Equal("games", clone.Categories[0].CategoryTag);
                Assert.Equal("example.org", clone.ListItems[0].Url);
                clone.Categories[0].IsEnabled = false;
                clone.ListItems[0].Url = "changed";
                // Adding to the clone's list must leave the original with a single entry, which
                // shows the list itself was copied and not just its entries.
                clone.ListItems.Add(new ContentControlListEntry());
                Assert.True(original.Categories[0].IsEnabled);
                Assert.Equal("example.org", original.ListItems[0].Url);
                Assert.Single(original.ListItems);
            });

            yield return Case("MailGroupItem", () =>
            {
                var original = new MailGroupItem { Name = "admins", Recipients = "a@b", AlertOptions = new MailAlertOptionsItem { ReportBeast = true } };
                var clone = original.DeepClone();
                // Assert.Equal uses the type's equality, so the clone must compare equal to the
                // original before its nested options are changed.
                Assert.Equal(original, clone);
                clone.AlertOptions.ReportBeast = false;
                Assert.True(original.AlertOptions.ReportBeast);
            });

            yield return Case("RollbackSettings", () =>
            {
                var original = new RollbackSettings
                {
                    RollbackSaveCount = 3,
                    RollbackItems = new List<RollbackItem>
                    {
                        new RollbackItem { Items = new List<RollbackVersionItem> { new RollbackVersionItem { ServerName = "s", Version = "1.0", Invalid = false } } }
                    }
                };
                var clone = original.DeepClone();
                Assert.Equal(original, clone);
                // The flag sits three levels deep (settings, RollbackItems, Items), so flipping it
                // tests the deepest copy.
                clone.RollbackItems[0].Items[0].Invalid = true;
                Assert.False(original.RollbackItems[0].Items[0].Invalid);
            });

            yield return Case("ClientTreeItem", () =>
            {
                var original = new ClientTreeItem { ID = 7, Name = "pc", RemoteScanServer = new RemoteScanServerInfo { Address = "rss" } };
                var clone = original.DeepClone();
                Assert.Equal(7, clone.ID);
                Assert.Equal("rss", clone.RemoteScanServer.Address);
                // Here the nested state is a single object rather than a list, so the clone must
                // hold its own RemoteScanServer instance.
                clone.RemoteScanServer.Address = "other";
                Assert.Equal("rss", original.RemoteScanServer.Address);
            });
        }

        [Theory]
        [MemberData(nameof(Cases))]
        public void DeepClone_CopiesValuesAndSharesNoNestedState(string item, Action check)
        {
            // The label only names the case in the test output; the assert keeps the parameter in
            // use.
            Assert.NotNull(item);
            check();
        }

        /// <summary>
        /// Packs a label and a check into the object array MemberData expects, with one element per
        /// parameter of the test method.
        /// </summary>
        private static object[] Case(string item, Action check) => new object[] { item, check };
    }
}
