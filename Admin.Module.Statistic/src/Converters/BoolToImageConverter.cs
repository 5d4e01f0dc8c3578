using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters
{
    /// <summary>
    /// Turns a client's state (true, false or null for not applicable) into the glyph
    /// (ConverterParameter=icon) and the colour (ConverterParameter=color) of its cell icon. The
    /// colours are those of the pie charts: green for true, red for false, gray for null.
    /// </summary>
    public class BoolToImageConverter : IValueConverter
    {
        private static readonly Brush TrueBrush = Freeze(new SolidColorBrush(Color.FromArgb(255, 140, 238, 140)));
        private static readonly Brush FalseBrush = Freeze(new SolidColorBrush(Colors.Red));
        private static readonly Brush NullBrush = Freeze(new SolidColorBrush(Colors.Gray));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var state = value as bool?;
            if (string.Equals(parameter as string, "color", StringComparison.OrdinalIgnoreCase))
                return state == null ? NullBrush : state.Value ? TrueBrush : FalseBrush;

            // A missing glyph resource gives no icon.
            var key = state == null ? "Vellenia-Glyph-Stateunknown" : state.Value ? "Vellenia-Glyph-OK_Active" : "Vellenia-Glyph-Inactive";
            return Application.Current?.TryFindResource(key);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        private static Brush Freeze(Brush brush)
        {
            brush.Freeze();
            return brush;
        }
    }
}
