// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A bar series; DefaultVisualStyle styles its bars.
    /// </summary>
    public class BarSeries : Control
    {
        public Style DefaultVisualStyle { get; set; }
    }
}
