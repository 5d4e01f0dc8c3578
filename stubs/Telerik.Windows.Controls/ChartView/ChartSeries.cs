// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A series of a chart, made of the items of ItemsSource. The stand-in lists its points as text
    /// (or through ItemTemplate), and a point can be selected.
    /// </summary>
    public abstract class ChartSeries : ListBox
    {
        /// <summary>
        /// The text that shows one point.
        /// </summary>
        protected virtual string PointText(object item)
        {
            return item?.ToString();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (ItemTemplate == null && element is ListBoxItem point)
            {
                point.Content = PointText(item);
            }
        }
    }
}
