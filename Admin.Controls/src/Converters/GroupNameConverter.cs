namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System;
    using System.Linq;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

    /// <summary>
    /// Gives the text of a group path as the user sees it: the default groups in it, which the
    /// server stores under technical names, are replaced by their localized captions.
    /// </summary>
    public static class GroupNameConverter
    {
        private const char PathSeparator = '\\';

        /// <summary>
        /// Each element of a path like "MmsRoot\Sales" that is the technical name of a caption is
        /// replaced by it; the other elements stay.
        /// </summary>
        public static string ParseGroupName(string group)
        {
            if (string.IsNullOrEmpty(group))
                return group;

            return string.Join(PathSeparator.ToString(), group.Split(PathSeparator).Select(name =>
            {
                var caption = string.IsNullOrEmpty(name) ? null : ResHelper<Res>.Get("Common." + name);
                return string.IsNullOrEmpty(caption) ? name : caption;
            }));
        }

        /// <summary>
        /// The name of a group of the given type; without a type the name is kept.
        /// </summary>
        public static string Convert(string groupName, NetgroupType? groupType)
        {
            return groupType.HasValue ? ClientTreeItemToDisplayNameConverter.Convert(groupType.Value, groupName) : groupName;
        }

        /// <summary>
        /// The path elements are paired with the types listed in groupNetgroupTypes, separated by
        /// commas or semicolons, in the same order. An element without a readable type is kept.
        /// </summary>
        public static string CreateLocalizedGroupNamePath(string fullPath, string groupNetgroupTypes)
        {
            if (string.IsNullOrEmpty(fullPath))
                return fullPath;

            var types = (groupNetgroupTypes ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var names = fullPath.Split(PathSeparator);
            for (var i = 0; i < names.Length && i < types.Length; i++)
            {
                if (Enum.TryParse(types[i].Trim(), out NetgroupType type))
                    names[i] = ClientTreeItemToDisplayNameConverter.Convert(type, names[i]);
            }

            return string.Join(PathSeparator.ToString(), names);
        }
    }
}
