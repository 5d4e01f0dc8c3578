/*
 * Lets XAML give a Grid row a vertical margin that is copied onto the children placed in that row.
 * Setting the attached RowMargin on a RowDefinition runs RowMargin_Changed, which finds the owning
 * Grid, hooks its Loaded event and calls SetMarginToAllChildrenInRow to overwrite the top and
 * bottom margin of each matching child. RowThickness holds the two values, and
 * RowThicknessConverter builds one from markup text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Extensions
{
    public class RowDefinitionExtension : DependencyObject
    {
        /// <summary>
        /// Defaults to zero top and bottom, and each change runs RowMargin_Changed.
        /// </summary>
        public static readonly DependencyProperty RowMarginProperty =
            DependencyProperty.RegisterAttached(
            "RowMargin", typeof(RowThickness), typeof(RowDefinitionExtension),
            new PropertyMetadata(
            new RowThickness(0),
            new PropertyChangedCallback(RowMargin_Changed)));

        public static RowThickness GetRowMargin(DependencyObject obj)
        {
            return (RowThickness)obj.GetValue(RowMarginProperty);
        }

        public static void SetRowMargin(DependencyObject obj, RowThickness value)
        {
            obj.SetValue(RowMarginProperty, value);
        }

        /// <summary>
        /// There is no deferred retry here: a RowDefinition that is set before it has a parent
        /// Grid, or whose parent is not a Grid, is left unapplied.
        /// </summary>
        private static void RowMargin_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var columnDefinition = d as RowDefinition;
            if(columnDefinition != null)
            {
                var parent = columnDefinition.Parent;
                var grid = parent as Grid;
                if(grid != null)
                {
                    grid.Loaded -= new RoutedEventHandler(delegate(object sender, RoutedEventArgs eventArgs) { SetMarginToAllChildrenInRow(columnDefinition, grid); });
                    // Reapplies the margin each time the Grid raises Loaded.
                    grid.Loaded += new RoutedEventHandler(delegate(object sender, RoutedEventArgs eventArgs) { SetMarginToAllChildrenInRow(columnDefinition, grid); });
                    // Also applies it at once to the children already present.
                    SetMarginToAllChildrenInRow(columnDefinition, grid);
                }
            }
        }

        private static void SetMarginToAllChildrenInRow(RowDefinition rowDefinition, Grid grid)
        {
            // Gives -1 when the definition is not in this Grid; since Grid.Row is never negative,
            // no child matches in that case.
            int index = grid.RowDefinitions.IndexOf(rowDefinition);

            // Direct children are matched by Grid.Row alone, so a child spanning down from an
            // earlier row is skipped. Only Control, Panel and TextBlock children are changed, each
            // type in its own branch.
            foreach (var child in grid.Children)
            {
                var control = child as Control;
                if (control != null && ((int)control.GetValue(Grid.RowProperty)) == index)
                {
                    // Top and bottom are replaced while left and right are kept: RowMargin "2 6"
                    // turns (1,3,4,5) into (1,2,4,6).
                    control.Margin = new Thickness(control.Margin.Left, GetRowMargin(rowDefinition).Top, control.Margin.Right, GetRowMargin(rowDefinition).Bottom);
                }

                var panel = child as Panel;
                if (panel != null && ((int)panel.GetValue(Grid.RowProperty)) == index)
                {
                    panel.Margin = new Thickness(panel.Margin.Left, GetRowMargin(rowDefinition).Top, panel.Margin.Right, GetRowMargin(rowDefinition).Bottom);
                }

                var textBlock = child as TextBlock;
                if (textBlock != null && ((int)textBlock.GetValue(Grid.RowProperty)) == index)
                {
                    textBlock.Margin = new Thickness(textBlock.Margin.Left, GetRowMargin(rowDefinition).Top, textBlock.Margin.Right, GetRowMargin(rowDefinition).Bottom);
                }
            }
        }
    }

    [TypeConverter(typeof(RowThicknessConverter))]
    [Localizability(LocalizationCategory.None, Readability = Readability.Unreadable)]
    public class RowThickness
    {
        public RowThickness(double uniformLength)
            : this(uniformLength, uniformLength)
        { }

        /// <summary>
        /// Parameters run top then bottom, matching the converter's two-value form.
        /// </summary>
        public RowThickness(double top, double bottom)
        {
            this.Top = top;
            this.Bottom = bottom;
        }

        public double Bottom { get; }
        public double Top { get; }
    }


    public class RowThicknessConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Accepts strings and every built-in numeric type, while ConvertFrom reads only string
            // and double.
            return (new[]
            {
                TypeCode.Int16, TypeCode.UInt16,
                TypeCode.Int32, TypeCode.UInt32,
                TypeCode.Int64, TypeCode.UInt64,
                TypeCode.Single, TypeCode.Double, TypeCode.Decimal,
                TypeCode.String
            }.Contains(Type.GetTypeCode(sourceType)));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo cultureInfo, object source)
        {
            string text = source as string;
            if (text != null)
                return FromString(text, cultureInfo);

            // Other sources, a boxed int among them, reach the zero fallback below.
            if (source is double)
            {
                double length = (double)source;
                return new RowThickness(length);
            }
            return new RowThickness(0);
        }

        internal static RowThickness FromString(string input, CultureInfo cultureInfo)
        {
            // Splits on spaces and commas and drops empty pieces, so "2, 6" and "2 6" both give
            // [2, 6]. Each piece is parsed with the given culture, and a non-numeric one throws.
            double[] values = input.Split(new[] { ' ', ',' })
                    .Where(item => !string.IsNullOrEmpty(item))
                    .Select(item => double.Parse(item.Trim(), cultureInfo))
                    .ToArray();

            if (values.Count() == 1)
            {
                return new RowThickness(values[0]);
            }
            if (values.Count() == 2)
            {
                return new RowThickness(values[0], values[1]);
            }
            // An empty string, or three or more numbers, yields zero on both sides.
            return new RowThickness(0);
        }
    }
}
