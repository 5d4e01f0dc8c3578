using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public static class ClientStoreNodeType
    {
        /// <summary>
        /// The client tree's root above all servers; selecting it offers every client module.
        /// </summary>
        public const NetgroupType IserverGroup = NetgroupType.MmsGroupClientRoot;
    }
}
