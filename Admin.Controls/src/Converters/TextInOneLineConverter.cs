using System.Text.RegularExpressions;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    /// Puts a text of several lines on one line, for a grid cell.
    /// </summary>
    public static class TextInOneLineConverter
    {
        /// <summary>
        /// Each run of line breaks becomes one space; null stays null.
        /// </summary>
        public static string Convert(string text)
        {
            if (text == null)
                return null;

            return Regex.Replace(text, @"[\r\n]+", " ").Trim();
        }
    }
}
