/*
 * Lets XAML give a Grid column a horizontal margin that is copied onto the children placed in that
 * column. Setting the attached ColumnMargin on a ColumnDefinition runs ColumnMargin_Changed, which
 * finds the owning Grid, hooks its Loaded event and calls SetMarginToAllChildrenInRow to overwrite
 * the left and right margin of each matching child. ColumnThickness holds the two values, and
 * ColumnThicknessConverter builds one from markup text such as "4" or "4,8".
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Extensions
{
    /// <summary>
    /// Has no instance members; all of its behaviour sits in the static attached-property members.
    /// </summary>
    public class ColumnDefinitionExtension : DependencyObject
    {
        /// <summary>
        /// Defaults to a zero thickness on both sides, and each change runs ColumnMargin_Changed.
        /// </summary>
        public static readonly DependencyProperty ColumnMarginProperty =
            DependencyProperty.RegisterAttached(
            "ColumnMargin", typeof(ColumnThickness), typeof(ColumnDefinitionExtension),
            new PropertyMetadata(
            new ColumnThickness(0),
            new PropertyChangedCallback(ColumnMargin_Changed)));

        public static ColumnThickness GetColumnMargin(DependencyObject obj)
        {
            return (ColumnThickness)obj.GetValue(ColumnMarginProperty);
        }

        public static void SetColumnMargin(DependencyObject obj, ColumnThickness value)
        {
            obj.SetValue(ColumnMarginProperty, value);
        }

        /// <summary>
        /// Only a ColumnDefinition inside a Grid is handled. One set before it joins a Grid is
        /// handled once the dispatcher reaches Loaded priority; if it still has no parent Grid,
        /// the change is not applied.
        /// </summary>
        private static void ColumnMargin_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var columnDefinition = d as ColumnDefinition;
            if(columnDefinition != null)
            {
                var parent = columnDefinition.Parent;
                var grid = parent as Grid;
                if(grid == null && parent == null)
                {
                    // Set in markup before the definition was added to its Grid: apply once it is.
                    columnDefinition.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(delegate
                    {
                        if (columnDefinition.Parent is Grid)
                            ColumnMargin_Changed(d, e);
                    }));
                }
                if(grid != null)
                {
                    grid.Loaded -= new RoutedEventHandler(delegate(object sender, RoutedEventArgs eventArgs) { SetMarginToAllChildrenInRow(columnDefinition, grid); });
                    // Reapplies the margin each time the Grid raises Loaded, so the children
                    // present at load time get it too.
                    grid.Loaded += new RoutedEventHandler(delegate(object sender, RoutedEventArgs eventArgs) { SetMarginToAllChildrenInRow(columnDefinition, grid); });
                    // Also applies it at once to the children already in the Grid.
                    SetMarginToAllChildrenInRow(columnDefinition, grid);
                }
            }
        }

        private static void SetMarginToAllChildrenInRow(ColumnDefinition columnDefinition, Grid grid)
        {
            // IndexOf gives -1 for a definition that is not in this Grid, and Grid.Column is never
            // negative, so in that case no child matches.
            int index = grid.ColumnDefinitions.IndexOf(columnDefinition);

            // Only direct children are visited, and they are matched by Grid.Column alone, so a
            // child spanning from an earlier column is not touched. Control, Panel and TextBlock
            // are separate FrameworkElement branches, so at most one branch fires per child. Other
            // element types, such as Border or Image, keep their margin.
            foreach (var child in grid.Children)
            {
                var control = child as Control;
                if (control != null && ((int)control.GetValue(Grid.ColumnProperty)) == index)
                {
                    // Left and right come from the column margin, while top and bottom are kept:
                    // ColumnMargin "4,8" turns a margin of (1,2,3,5) into (4,2,8,5).
                    control.Margin = new Thickness(GetColumnMargin(columnDefinition).Left, control.Margin.Top, GetColumnMargin(columnDefinition).Right, control.Margin.Bottom);
                }

                var panel = child as Panel;
                if (panel != null && ((int)panel.GetValue(Grid.ColumnProperty)) == index)
                {
                    panel.Margin = new Thickness(GetColumnMargin(columnDefinition).Left, panel.Margin.Top, GetColumnMargin(columnDefinition).Right, panel.Margin.Bottom);
                }

                var textBlock = child as TextBlock;
                if (textBlock != null && ((int)textBlock.GetValue(Grid.ColumnProperty)) == index)
                {
                    textBlock.Margin = new Thickness(GetColumnMargin(columnDefinition).Left, textBlock.Margin.Top, GetColumnMargin(columnDefinition).Right, textBlock.Margin.Bottom);
                }
            }
        }
    }

    [TypeConverter(typeof(ColumnThicknessConverter))]
    [Localizability(LocalizationCategory.None, Readability = Readability.Unreadable)]
    public class ColumnThickness
    {
        /// <summary>
        /// One value sets both sides, so ColumnThickness(6) gives Left 6 and Right 6.
        /// </summary>
        public ColumnThickness(double uniformLength)
            : this(uniformLength, uniformLength)
        { }

        public ColumnThickness(double left, double right)
        {
            this.Right = right;
            this.Left = left;
        }

        public double Left { get; }
        public double Right { get; }
    }


    public class ColumnThicknessConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Accepts strings and every built-in numeric type, although ConvertFrom reads only
            // string and double.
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

            // Any other source, such as a boxed int, ends at the zero thickness below.
            if (source is double)
            {
                double length = (double)source;
                return new ColumnThickness(length);
            }
            return new ColumnThickness(0);
        }

        internal static ColumnThickness FromString(string input, CultureInfo cultureInfo)
        {
            // Spaces and commas both split the text, and the empty pieces left by ", " are
            // dropped, so "4, 8" parses to [4, 8]. Each piece is parsed with the given culture,
            // and a non-numeric piece throws.
            double[] values = input.Split(new[] { ' ', ',' })
                    .Where(item => !string.IsNullOrEmpty(item))
                    .Select(item => double.Parse(item.Trim(), cultureInfo))
                    .ToArray();

            if (values.Count() == 1)
            {
                return new ColumnThickness(values[0]);
            }
            if (values.Count() == 2)
            {
                return new ColumnThickness(values[0], values[1]);
            }
            // No values, or three or more, fall back to zero on both sides.
            return new ColumnThickness(0);
        }
    }
}
