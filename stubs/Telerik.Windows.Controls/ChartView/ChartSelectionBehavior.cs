// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.Collections;
using System.Linq;
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Lets the user select data points of a chart: SelectionChanged reports the points whose items
    /// were selected in the chart's series.
    /// </summary>
    public class ChartSelectionBehavior : ChartBehavior
    {
        public event EventHandler<ChartSelectionChangedEventArgs> SelectionChanged;

        internal void OnSelectionChanged(object chart, IList addedItems)
        {
            SelectionChanged?.Invoke(chart, new ChartSelectionChangedEventArgs(addedItems.Cast<object>().Select(item => new DataPoint { DataItem = item }).ToList()));
        }
    }
}
