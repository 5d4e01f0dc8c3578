using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    ///     Converts null values into Visibility. Unlike <see cref="NullToVisibilityConverter"/> this converter returns
    ///     <see cref="Visibility.Visible"/> if the value equals <c>null</c> otherwise <see cref="Visibility.Collapsed"/>
    /// </summary>
    public class NullToVisibilityReverseConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns><see cref="Visibility.Visible"/> If value is <c>null</c> otherwise <see cref="Visibility.Collapsed"/></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a true null shows the element. DependencyProperty.UnsetValue, empty strings and
            // default values are not null and collapse it.
            if (value == null)
            {
                // Visible exactly when NullToVisibilityConverter would collapse, so the two can
                // toggle paired elements on one binding.
                return Visibility.Visible;
            }
            else
            {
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
