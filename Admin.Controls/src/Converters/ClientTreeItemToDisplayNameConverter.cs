namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

    /// <summary>
    /// Gives the text a client tree node is shown with. Default groups (the roots) are stored under
    /// a technical name, which is the key of their localized caption; every other node shows its
    /// name with its comment.
    /// </summary>
    public static class ClientTreeItemToDisplayNameConverter
    {
        /// <summary>
        /// A null item gives an empty string.
        /// </summary>
        public static string Convert(ClientTreeItem item)
        {
            if (item == null)
                return string.Empty;

            return item.Type.IsDefaultGroup() ? Convert(item.Type, item.Name) : item.DisplayName;
        }

        /// <summary>
        /// For a default group the caption read under "Common." + name, or the name itself when
        /// there is none. Other types give the name unchanged.
        /// </summary>
        public static string Convert(NetgroupType type, string name)
        {
            if (type.IsDefaultGroup() && !string.IsNullOrEmpty(name))
            {
                var caption = ResHelper<Res>.Get("Common." + name);
                if (!string.IsNullOrEmpty(caption))
                    return caption;
            }

            return name;
        }
    }
}
