// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A bar series; DefaultVisualStyle styles its bars.
    /// </summary>
    public class BarSeries : CartesianSeries
    {
        public Style DefaultVisualStyle { get; set; }

        public DataPointBinding CategoryBinding { get; set; }

        public DataPointBinding ValueBinding { get; set; }
    }
}
