// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A pie chart. The stand-in shows its Series; selecting a slice there is reported by the
    /// ChartSelectionBehavior of Behaviors.
    /// </summary>
    public class RadPieChart : ItemsControl
    {
        public RadPieChart()
        {
            ItemsSource = Series;
            AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler((sender, e) =>
            {
                foreach (var behavior in Behaviors.OfType<ChartSelectionBehavior>())
                {
                    behavior.OnSelectionChanged(this, e.AddedItems);
                }
            }));
        }

        public Collection<ChartBehavior> Behaviors { get; } = new Collection<ChartBehavior>();

        public ChartPalette Palette { get; set; }

        public ObservableCollection<PieSeries> Series { get; } = new ObservableCollection<PieSeries>();
    }
}
