// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls.Legend;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A chart with a horizontal and a vertical axis. The stand-in shows its Series one after the
    /// other and draws no axes; a view with one series per item of a list sets ItemsSource to that
    /// list and ItemTemplate to the series.
    /// </summary>
    public class RadCartesianChart : ItemsControl
    {
        public RadCartesianChart()
        {
            ItemsSource = Series;
        }

        public CartesianAxis HorizontalAxis { get; set; }

        public CartesianAxis VerticalAxis { get; set; }

        public ChartPalette Palette { get; set; }

        public ObservableCollection<CartesianSeries> Series { get; } = new ObservableCollection<CartesianSeries>();

        /// <summary>
        /// One entry per series, for a RadLegend.
        /// </summary>
        public ObservableCollection<LegendItem> LegendItems { get; } = new ObservableCollection<LegendItem>();
    }
}
