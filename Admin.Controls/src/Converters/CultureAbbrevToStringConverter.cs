namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System.Globalization;

    /// <summary>
    /// Gives the name of the language that a culture abbreviation such as "de" or "en-US" stands
    /// for, in the current UI language.
    /// </summary>
    public static class CultureAbbrevToStringConverter
    {
        /// <summary>
        /// An empty abbreviation gives an empty string, and one that names no culture is returned
        /// unchanged.
        /// </summary>
        public static string Convert(string cultureAbbrev)
        {
            if (string.IsNullOrWhiteSpace(cultureAbbrev))
                return string.Empty;

            try
            {
                return CultureInfo.GetCultureInfo(cultureAbbrev.Trim().Replace('_', '-')).DisplayName;
            }
            catch (CultureNotFoundException)
            {
                return cultureAbbrev;
            }
        }
    }
}
