// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Lets the user select data points of a chart. The stand-in never raises SelectionChanged.
    /// </summary>
    public class ChartSelectionBehavior : ChartBehavior
    {
        public event EventHandler<ChartSelectionChangedEventArgs> SelectionChanged;
    }
}
