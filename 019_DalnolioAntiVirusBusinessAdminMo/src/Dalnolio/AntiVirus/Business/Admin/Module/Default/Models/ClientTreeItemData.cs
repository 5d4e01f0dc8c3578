using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Models
{
    public static class ClientTreeItemData
    {
        /// <summary>
        /// The type of the client tree's own root node, above the servers' top-level entries.
        /// </summary>
        public const NetgroupType RootModel = NetgroupType.MmsGroupClientRoot;
    }
}
