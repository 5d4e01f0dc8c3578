using System;
using System.IO;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Writes and reads guard exclusions as text lines "type>definition", as the exclusion files
    /// and the guard exclusion added from a report hold them.
    /// </summary>
    public static class MonitorExcludeHelper
    {
        public static string ExcludeTypeToString(ExcludeType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// Case is ignored. Text that names no type gives the empty type (0).
        /// </summary>
        public static ExcludeType ExcludeTypeFromString(string text)
        {
            return Enum.TryParse(text, true, out ExcludeType type) ? type : default(ExcludeType);
        }

        /// <summary>
        /// The exclusion of a reported file: the file, its folder, its extension ("*.exe"), its
        /// process (the file name) or its drive. Throws an ArgumentException when the path has no
        /// such part or is no valid path.
        /// </summary>
        public static string GetMonitorExclude(string fileName, ExcludeType type)
        {
            string definition;
            switch (type)
            {
                case ExcludeType.File:
                    definition = fileName;
                    break;
                case ExcludeType.Folder:
                    definition = Path.GetDirectoryName(fileName);
                    break;
                case ExcludeType.Extension:
                    definition = string.IsNullOrEmpty(Path.GetExtension(fileName)) ? null : "*" + Path.GetExtension(fileName);
                    break;
                case ExcludeType.Process:
                    definition = Path.GetFileName(fileName);
                    break;
                case ExcludeType.Drive:
                    definition = Path.GetPathRoot(fileName);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }

            if (string.IsNullOrEmpty(definition))
                throw new ArgumentException("The path has no part to exclude.", nameof(fileName));

            return ExcludeTypeToString(type) + ">" + definition;
        }
    }
}
