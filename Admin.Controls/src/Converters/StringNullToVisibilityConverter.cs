/*
 * Binding converter that hides an element unless the bound value is a non-empty string.
 */
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    /// Converts null string to <see cref="Visibility"/>.<see cref="Visibility.Collapsed"/>.
    /// </summary>
    public class StringNullToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        #region Method(s)

        /// <inheritdoc/>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Empty strings and non-string values collapse as well, not just null. Whitespace such
            // as " " counts as non-empty and stays Visible.
            return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
