namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    /// Gives the file name part of a path, such as "app.exe" for "C:\Tools\app.exe".
    /// </summary>
    public static class FileNameConverter
    {
        /// <summary>
        /// Both kinds of slash separate folders. A null path gives null.
        /// </summary>
        public static string Convert(string path)
        {
            if (path == null)
                return null;

            var index = path.LastIndexOfAny(new[] { '\\', '/' });
            return index < 0 ? path : path.Substring(index + 1);
        }
    }
}
