using System;
using System.Windows.Data;
using System.Globalization;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    ///  Converts visibility based on the value of a nullable boolean. If the value is <c>true</c>
    ///  this converter returns <see cref="System.Windows.Visibility.Visible"/> otherwise 
    ///  <see cref="System.Windows.Visibility.Collapsed"/>.
    /// </summary>
    public class NullableBooleanToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        ///     Returns <see cref="System.Windows.Visibility.Visible"/> if  <c>value</c> it <c>true</c> otherwise 
        ///     <see cref="System.Windows.Visibility.Collapsed"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns><see cref="System.Windows.Visibility.Visible"/> if  <c>value</c> it <c>true</c> otherwise 
        ///     <see cref="System.Windows.Visibility.Collapsed"/></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The "as" cast yields null for null and for any value that is not a bool. Null, false
            // and non-bool values all collapse the element.
            var boolean = value as bool?;
            // Collapsed rather than Hidden, so the element takes no layout space when not shown.
            return boolean.HasValue && boolean.Value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        ///     not used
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
