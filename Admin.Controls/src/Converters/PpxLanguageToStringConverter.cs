/*
 * Maps the TabPpxpls Language enum to localized display names, both for bindings and for direct
 * calls from code. The IValueConverter Convert checks that the bound value is a Language and
 * forwards it to the public static Convert overload. That overload looks up a Common.Language_* or
 * Common.AllLanguages resource key through ResHelper. A non-Language value gives an empty string,
 * while a Language without a case gives the localized Unknown text, so the two failure cases can
 * be told apart in the UI. ConvertBack is not supported.
 */
using System;
using System.Windows.Data;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxpls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    ///     Converts a <see cref="Language">Language</see> into a string
    /// </summary>
    public class PpxLanguageToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        ///     Returns the localized <c>string</c> representation of the specified <c>Language</c>
        /// </summary>
        /// <param name="value">A <see cref="Language"/></param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>The localized <c>string</c> representation of the specified <c>Language</c></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type test comes before the cast below, so a null or differently typed value
            // returns an empty string instead of failing the cast.
            if (!(value is Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxpls.Language))
                return string.Empty;
 
            // The cast to Language makes overload resolution pick the static Convert(Language), so
            // this is not a recursive call to the four-argument method.
            return Convert((Language)value);
        }

        /// <summary>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one-way, so a binding that writes back raises NotImplementedException.
            throw new NotImplementedException();
        }

        #endregion

        #region other

        /// <summary>
        ///     Converts the specified language into a localized string
        /// </summary>
        /// <param name="value">A <see cref="Language"/></param>
        /// <returns>The localized string representation of the specified <c>Language</c></returns>
        public static string Convert(Language value)
        {
            // Each case builds its resource key from "Common.Language_" plus a culture-style
            // suffix. A resource key that is renamed must be changed in the matching case, or the
            // lookup will not find its text.
            switch (value)
            {
                case Language.Arabic:
                    return ResHelper<Resources.Res>.Get("Common.Language_ar");
                case Language.ChineseTraditional:
                    return ResHelper<Resources.Res>.Get("Common.Language_zh-HK");
                case Language.ChineseSimplified:
                    return ResHelper<Resources.Res>.Get("Common.Language_zh-CN");
                case Language.ChineseInternational:
                    return ResHelper<Resources.Res>.Get("Common.Language_zh-TW");
                case Language.Czech:
                    return ResHelper<Resources.Res>.Get("Common.Language_cs");
                case Language.Danish:
                    return ResHelper<Resources.Res>.Get("Common.Language_da");
                case Language.Dutch:
                    return ResHelper<Resources.Res>.Get("Common.Language_nl");
                case Language.English:
                    return ResHelper<Resources.Res>.Get("Common.Language_en");
                case Language.Finnish:
                    return ResHelper<Resources.Res>.Get("Common.Language_fi");
                case Language.French:
                    return ResHelper<Resources.Res>.Get("Common.Language_fr");
                case Language.German:
                    return ResHelper<Resources.Res>.Get("Common.Language_de");
                case Language.Greek:
                    return ResHelper<Resources.Res>.Get("Common.Language_el");
                case Language.Hebrew:
                    return ResHelper<Resources.Res>.Get("Common.Language_he");
                case Language.Hungarian:
                    return ResHelper<Resources.Res>.Get("Common.Language_hu");
                case Language.Italian:
                    return ResHelper<Resources.Res>.Get("Common.Language_it");
                case Language.Japanese:
                    return ResHelper<Resources.Res>.Get("Common.Language_ja");
                case Language.JapaneseNEC:
                    return ResHelper<Resources.Res>.Get("Common.Language_ja-NEC");
                case Language.Korean:
                    return ResHelper<Resources.Res>.Get("Common.Language_ko");
                case Language.Norwegian:
                    return ResHelper<Resources.Res>.Get("Common.Language_no");
                case Language.Polish:
                    return ResHelper<Resources.Res>.Get("Common.Language_po");
                case Language.Portuguese:
                    return ResHelper<Resources.Res>.Get("Common.Language_pt");
                case Language.PortugueseBrazil:
                    return ResHelper<Resources.Res>.Get("Common.Language_pt-PT");
                case Language.Russian:
                    return ResHelper<Resources.Res>.Get("Common.Language_ru");
                case Language.Spanish:
                    return ResHelper<Resources.Res>.Get("Common.Language_es");
                case Language.Swedish:
                    return ResHelper<Resources.Res>.Get("Common.Language_se");
                case Language.Turkish:
                    return ResHelper<Resources.Res>.Get("Common.Language_tr");
                // All stands for every language and uses its own Common.AllLanguages key instead
                // of a Common.Language_ key.
                case Language.All:
                    return ResHelper<Resources.Res>.Get("Common.AllLanguages");
            }

            // Enum values with no case, including any number cast to Language, produce the
            // localized Unknown text rather than an empty string.
            return ResHelper<Resources.Res>.Get("Common.Unknown");
        }

        #endregion
    }
}
