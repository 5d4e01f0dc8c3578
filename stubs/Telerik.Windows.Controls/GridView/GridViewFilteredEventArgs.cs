// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// Arguments of the grid's routed Filtered event: the filters added and removed.
    /// </summary>
    public class GridViewFilteredEventArgs : RadRoutedEventArgs
    {
        public GridViewFilteredEventArgs(IEnumerable<IFilterDescriptor> added, IEnumerable<IFilterDescriptor> removed)
            : base(GridViewDataControl.FilteredEvent)
        {
            Added = added;
            Removed = removed;
        }

        public IEnumerable<IFilterDescriptor> Added { get; }

        public IEnumerable<IFilterDescriptor> Removed { get; }
    }
}
