using System.Collections.Generic;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Helpers
{
    /// <summary>
    /// What the client tree hands to the StartUp wizard after the servers are connected.
    /// </summary>
    public class DialogFunctionParam
    {
        public List<string> ServerNames { get; set; }

        public IAdminServiceProvider AdminService { get; set; }

        public IMessenger Messenger { get; set; }

        public bool IsSuperUserMode { get; set; }

        /// <summary>
        /// The admin config of the first connected server; it decides which wizard pages appear.
        /// </summary>
        public AdminConfigDto AdminConfig { get; set; }

        /// <summary>
        /// The netgroups the Mii client setting is applied to.
        /// </summary>
        public IDsParam TargetNetgroupIds { get; set; }

        public string Language { get; set; }
    }
}
