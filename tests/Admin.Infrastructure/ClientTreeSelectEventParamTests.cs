/*
 * Checks that ClientTreeSelectEventParam.GetCurrent falls back to the current item when no
 * selected item has the requested type.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    public class ClientTreeSelectEventParamTests
    {
        /// <summary>
        /// Only the current and selected items matter here, so the other lists are empty, the
        /// string list holds one entry and the flag is false.
        /// </summary>
        private static ClientTreeSelectEventParam Selection(ClientTreeItem current, params ClientTreeItem[] selected)
        {
            var none = new List<ClientTreeItem>();
            return new ClientTreeSelectEventParam(current, selected, none, none, new[] { "S1" }, none, none, false);
        }

        [Fact]
        public void GetCurrent_NoSelectedItemOfTheRootType_GivesTheCurrentItem()
        {
            var current = new ClientTreeItem { ID = 0, Name = "all", Type = TabNetgroup.NetgroupType.MmsRoot };
            var client = new ClientTreeItem { ID = 4, Name = "pc", Type = TabNetgroup.NetgroupType.WindowsAgent };

            // Asks for TenantRoot while the current item is MmsRoot and the only selected item is
            // a WindowsAgent, so nothing matches and the same current instance comes back.
            Assert.Same(current, Selection(current, client).GetCurrent(TabNetgroup.NetgroupType.TenantRoot));
        }
    }
}
