using System.Text.RegularExpressions;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    /// Shows a backup file or folder name without its placeholders.
    /// </summary>
    public static class RemovePlaceHoldersConverter
    {
        /// <summary>
        /// Drops each %NAME% placeholder together with the backslash after it, so
        /// "%USERPROFILE%\Documents" gives "Documents". Null stays null.
        /// </summary>
        public static string Convert(string fileName)
        {
            if (fileName == null)
                return null;

            return Regex.Replace(fileName, @"%[^%\\]+%\\?", string.Empty);
        }
    }
}
