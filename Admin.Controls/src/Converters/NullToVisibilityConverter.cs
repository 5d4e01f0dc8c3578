using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    ///     Converts null values into Visibility. This converter returns <see cref="Visibility.Visible"/> if value is not <c>null</c>
    ///     otherwise <see cref="Visibility.Collapsed"/>.
    /// </summary>
    public class NullToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns><see cref="Visibility.Visible"/> If value is not <c>null</c> otherwise <see cref="Visibility.Collapsed"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null value counts, including empty strings, zero, false and
            // DependencyProperty.UnsetValue, since none of them is null.
            if (value != null)
            {
                return Visibility.Visible;
            }
            else
            {
                // Collapsed rather than Hidden, so the element frees its layout space.
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way; use only in OneWay bindings.
            throw new NotImplementedException();
        }

        #endregion
    }
}
