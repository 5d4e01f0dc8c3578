namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
    /// <summary>
    /// Gives the folder part of a path, such as "C:\Tools" for "C:\Tools\app.exe"; the file name
    /// part is FileNameConverter's.
    /// </summary>
    public static class FullFileNameToDirectoryConverter
    {
        /// <summary>
        /// Both kinds of slash separate folders. A bare file name gives an empty string, a null
        /// path gives null.
        /// </summary>
        public static string Convert(string path)
        {
            if (path == null)
                return null;

            var index = path.LastIndexOfAny(new[] { '\\', '/' });
            return index < 0 ? string.Empty : path.Substring(0, index);
        }
    }
}
