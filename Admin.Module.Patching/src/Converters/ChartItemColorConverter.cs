/*
 * Picks a brush for a chart item from two bound values: its Criticality and whether it is
 * blacklisted. Each of the three criticality levels maps to a pair of brushes. The pair uses a red
 * for blacklisted items and a blue otherwise, and only the alpha changes between levels (255, 155
 * and 55 for High, Medium and Low). The brushes are static, so every converter instance shares
 * them. They are frozen once in the static constructor and are also exposed as read-only
 * properties.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxpls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Converters
{
  public class ChartItemColorConverter : IMultiValueConverter
  {
    /// <summary>
    /// The first argument is alpha, so lower criticality is drawn more transparent in the same
    /// color.
    /// </summary>
    private static readonly Color _highBlacklistedColor = Color.FromArgb(255, 194, 14, 26 );
    private static readonly Color _mediumBlacklistedColor = Color.FromArgb(155,194, 14, 26);
    private static readonly Color _lowBlacklistedColor = Color.FromArgb(55, 194, 14, 26);
    private static readonly Color _highColor = Color.FromArgb(255, 100, 182, 255);
    private static readonly Color _mediumColor = Color.FromArgb(155, 100, 182, 255);
    private static readonly Color _lowColor = Color.FromArgb(55, 100, 182, 255);
    /// <summary>
    /// Each brush wraps one of the colors above and is frozen in the static constructor before any
    /// instance can hand it out.
    /// </summary>
    private static readonly Brush _highBrush = new SolidColorBrush(_highColor);
    private static readonly Brush _mediumBrush = new SolidColorBrush(_mediumColor);
    private static readonly Brush _lowBrush = new SolidColorBrush(_lowColor);
    private static readonly Brush _highBlacklistedBrush = new SolidColorBrush(_highBlacklistedColor);
    private static readonly Brush _mediumBlacklistedBrush = new SolidColorBrush(_mediumBlacklistedColor);
    private static readonly Brush _lowBlacklistedBrush = new SolidColorBrush(_lowBlacklistedColor);

    public Brush HighBrush
    {
      get { return _highBrush; }
    }
    public Brush MediumBrush
    {
      get { return _mediumBrush; }
    }
    public Brush LowBrush
    {
      get { return _lowBrush; }
    }

    public Brush HighBlacklistedBrush
    {
      get { return _highBlacklistedBrush; }
    }
    public Brush MediumBlacklistedBrush
    {
      get { return _mediumBlacklistedBrush; }
    }
    public Brush LowBlacklistedBrush
    {
      get { return _lowBlacklistedBrush; }
    }

    /// <summary>
    /// Freezing makes the shared brushes immutable. WPF can then use them from many elements and
    /// threads without change tracking, and no single element can alter the color for every chart
    /// item.
    /// </summary>
    static ChartItemColorConverter()
    {
      _highBrush.Freeze();
      _mediumBrush.Freeze();
      _lowBrush.Freeze();
      _highBlacklistedBrush.Freeze();
      _mediumBlacklistedBrush.Freeze();
      _lowBlacklistedBrush.Freeze();
    }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Expects exactly two values in binding order, criticality first and the blacklist flag
      // second. Any other count gives null.
      if (values.Length != 2)
      {
        return null;
      }
      var crit = values[0] as Criticality?;
      // If either value is unset or of another type, the cast leaves it null and the method
      // returns null instead of throwing.
      var blacklisted = values[1] as bool?;

      if (crit != null && blacklisted != null)
      {
        switch (crit.Value)
        {
          case Criticality.High:
            // For example, High with blacklisted true returns the opaque red brush, and High with
            // false returns the opaque blue brush.
            return blacklisted.Value ? HighBlacklistedBrush : HighBrush;
          case Criticality.Medium:
            return blacklisted.Value ? MediumBlacklistedBrush : MediumBrush;
          case Criticality.Low:
            return blacklisted.Value ? LowBlacklistedBrush : LowBrush;
        }
      }
      // Also reached for a criticality outside the three handled levels.
      return null;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      // The conversion is one-way, so binding back throws.
      throw new NotSupportedException();
    }


  }
}
