using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Models
{
    public static class ClientTreeItemData
    {
        /// <summary>
        /// The type of an admin's client root, whose children are the server's top-level entries.
        /// </summary>
        public const NetgroupType RootModel = NetgroupType.AdminGroupClient;
    }
}
