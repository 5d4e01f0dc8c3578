/*
 * Binding converter that gives true only when the bound value is a string with at least one
 * character.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    #region Type(s)

    public class StringNotEmptyToBoolConverter : IValueConverter
    {
        #region Method(s)

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-string values, such as a number, fail the cast and give false, the same as null
            // and an empty string.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back throws.
            throw new NotImplementedException();
        }

        #endregion
    }

    #endregion
}
