using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters
{
    /// <summary>
    /// Shows an element only while the page's DisplayMode is the one named by the converter
    /// parameter, e.g. ConverterParameter=Table.
    /// </summary>
    public class DisplayModeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DisplayMode && string.Equals(value.ToString(), parameter as string, StringComparison.Ordinal)
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
