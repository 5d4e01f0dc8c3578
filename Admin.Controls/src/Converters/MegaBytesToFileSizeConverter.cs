using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    /// Writes a size given in megabytes with the largest fitting unit: 512 gives "512 MB", 1536
    /// gives "1.5 GB", 2097152 gives "2 TB". A value that is not a number gives an empty string.
    /// </summary>
    public sealed class MegaBytesToFileSizeConverter : IValueConverter
    {
        private static readonly string[] Units = { "MB", "GB", "TB", "PB" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(value is IConvertible))
                return string.Empty;

            double size;
            try
            {
                size = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return string.Empty;
            }

            var unit = 0;
            while (Math.Abs(size) >= 1024 && unit < Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }

            return size.ToString("0.##", culture ?? CultureInfo.CurrentUICulture) + " " + Units[unit];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
