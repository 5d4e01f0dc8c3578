// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.Collections.Generic;
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Arguments of ChartSelectionBehavior.SelectionChanged: the data points that joined the selection.
    /// </summary>
    public class ChartSelectionChangedEventArgs : EventArgs
    {
        public ChartSelectionChangedEventArgs(IList<DataPoint> addedPoints)
        {
            AddedPoints = addedPoints;
        }

        public IList<DataPoint> AddedPoints { get; }
    }
}
