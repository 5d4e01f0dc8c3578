namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

    /// <summary>
    /// Gives the localized name of a node type, read under "Common." and the type's name.
    /// </summary>
    public static class NodeTypeToLocalizedStringConverter
    {
        public static string Convert(NetgroupType nodeType)
        {
            return ResHelper<Res>.Get("Common." + Enum.GetName(typeof(NetgroupType), nodeType));
        }
    }
}
