using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Misc
{
    /// <summary>
    /// One combo box entry for a monitor action, offered for the node type it was built for.
    /// </summary>
    public class ActionEntryWithNodeType
    {
        public GuardParamActionType ActionEntry { get; set; }

        public NetgroupType ClientNodeType { get; set; }
    }
}
