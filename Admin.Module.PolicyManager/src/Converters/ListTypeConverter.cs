/*
 * Maps a web content list type to localized text; whitelist and blacklist have texts, anything
 * else maps to empty.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using ListType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabProfile.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters
{
    /// <summary>
    /// Display text of the list a web content entry belongs to.
    /// </summary>
    public static class ListTypeConverter
    {
        public static string Convert(ListType listType)
        {
            switch (listType)
            {
                case ListType.Whitelist:
                    return ResHelper<Res>.Get("ContentControlView.Whitelist");
                case ListType.Blacklist:
                    return ResHelper<Res>.Get("ContentControlView.Blacklist");
                default:
                    // Any other list type gives an empty string rather than null.
                    return string.Empty;
            }
        }
    }
}
