using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Misc
{
    /// <summary>
    /// Checks a radio button when the bound value equals its parameter; checking it sets the
    /// parameter, unchecking leaves the value to the button that is checked instead.
    /// </summary>
    public class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isChecked && isChecked ? parameter : Binding.DoNothing;
        }
    }
}
