// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.ComponentModel;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// Groups by the values of a column.
    /// </summary>
    public class ColumnGroupDescriptor : IGroupDescriptor
    {
        private GridViewColumn _column;
        private ListSortDirection? _sortDirection;

        public event PropertyChangedEventHandler PropertyChanged;

        public GridViewColumn Column
        {
            get => _column;
            set
            {
                _column = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Column)));
            }
        }

        public ListSortDirection? SortDirection
        {
            get => _sortDirection;
            set
            {
                _sortDirection = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SortDirection)));
            }
        }
    }
}
