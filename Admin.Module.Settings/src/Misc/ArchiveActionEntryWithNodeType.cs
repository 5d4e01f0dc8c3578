using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Misc
{
    /// <summary>
    /// One combo box entry for a monitor action for infected archives, offered for the node type it was built for.
    /// </summary>
    public class ArchiveActionEntryWithNodeType
    {
        public GuardParamActionArchiveType ActionEntry { get; set; }

        public NetgroupType ClientNodeType { get; set; }
    }
}
