// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A bar series; DefaultVisualStyle styles its bars. The stand-in lists each bar as its category
    /// and value.
    /// </summary>
    public class BarSeries : CartesianSeries
    {
        public Style DefaultVisualStyle { get; set; }

        public DataPointBinding CategoryBinding { get; set; }

        public DataPointBinding ValueBinding { get; set; }

        protected override string PointText(object item)
        {
            return CategoryBinding?.GetValue(item) + ": " + ValueBinding?.GetValue(item);
        }
    }
}
