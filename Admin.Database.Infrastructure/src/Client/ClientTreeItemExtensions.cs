/*
 * Extension methods that turn client tree items into the per-server parameter objects used by
 * netgroup calls. Each item's server name is paired with a name, an ID or a long ID.
 * ToMachineNameDefault supplies the name that ToNamesParam uses.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client
{
    public static class ClientTreeItemExtensions
    {
        public static NamesParam ToNamesParam(this IEnumerable<ClientTreeItem> items)
        {
            return new NamesParam(items.Select(item => new NameParam(item.ServerName, item.ToMachineNameDefault())));
        }

        public static IEnumerable<string> ToServerNames(this IEnumerable<ClientTreeItem> items)
        {
            return items.Select(item => item.ServerName);
        }

        public static IDsParam ToIDsParam(this IEnumerable<ClientTreeItem> items)
        {
            // Distinct uses IDParam's default equality to drop repeated server and ID pairs, while
            // the other conversions keep one entry per item.
            return new IDsParam(items.Select(item => new IDParam(item.ServerName, item.ID)).Distinct());
        }

        public static LongIDsParam ToLongIDsParam(this IEnumerable<ClientTreeItem> items)
        {
            // A null LongID is sent as 0 rather than being skipped.
            return new LongIDsParam(items.Select(item => new LongIDParam(item.ServerName, item.LongID.GetValueOrDefault())));
        }

        public static string ToMachineNameDefault(this ClientTreeItem item)
        {
            // Items whose type cannot have children use their own Name. Both default group types
            // share "~::Defaults". Any other group becomes "~::" plus its ID, so a group with ID
            // 42 gives "~::42".
            return item.Type.CanHaveChildren() == false ? item.Name :
                item.Type == NetgroupType.DefaultServer || item.Type == NetgroupType.DefaultClient ? "~::Defaults" : "~::" + item.ID;
        }
    }
}
