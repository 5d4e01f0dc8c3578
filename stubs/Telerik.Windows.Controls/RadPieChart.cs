// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A pie chart. The stand-in draws nothing.
    /// </summary>
    public class RadPieChart : Control
    {
        public Collection<ChartBehavior> Behaviors { get; } = new Collection<ChartBehavior>();

        public ChartPalette Palette { get; set; }

        public Collection<PieSeries> Series { get; } = new Collection<PieSeries>();
    }
}
