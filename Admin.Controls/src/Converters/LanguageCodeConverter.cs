namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System.Globalization;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

    /// <summary>
    /// Gives the name of a language that the console offers.
    /// </summary>
    public static class LanguageCodeConverter
    {
        /// <summary>
        /// The key of the language's name in the Common resources, e.g. "Common.Language_de_DE".
        /// </summary>
        public static string GetResourceID(LanguageCode languageCode)
        {
            return "Common.Language_" + languageCode;
        }

        /// <summary>
        /// The localized name; without one, the name of the culture the code stands for, and the
        /// code itself when it names no culture.
        /// </summary>
        public static string Convert(LanguageCode languageCode)
        {
            var name = ResHelper<Res>.Get(GetResourceID(languageCode));
            if (!string.IsNullOrEmpty(name))
                return name;

            try
            {
                return CultureInfo.GetCultureInfo(languageCode.ToString().Replace('_', '-')).DisplayName;
            }
            catch (CultureNotFoundException)
            {
                return languageCode.ToString();
            }
        }
    }
}
