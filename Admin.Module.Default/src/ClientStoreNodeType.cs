using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public static class ClientStoreNodeType
    {
        /// <summary>
        /// An admin's client root, which holds that admin's server and clients; selecting it offers
        /// every client module.
        /// </summary>
        public const NetgroupType IserverGroup = NetgroupType.AdminGroupClient;
    }
}
