// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls.Legend;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A chart with a horizontal and a vertical axis. The stand-in draws nothing.
    /// </summary>
    public class RadCartesianChart : Control
    {
        public CartesianAxis HorizontalAxis { get; set; }

        public CartesianAxis VerticalAxis { get; set; }

        public ChartPalette Palette { get; set; }

        public Collection<CartesianSeries> Series { get; } = new Collection<CartesianSeries>();

        /// <summary>
        /// One entry per series, for a RadLegend.
        /// </summary>
        public ObservableCollection<LegendItem> LegendItems { get; } = new ObservableCollection<LegendItem>();
    }
}
