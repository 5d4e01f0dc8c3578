// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Names one cell of a RadGridView by its item and column.
    /// </summary>
    public class GridViewCellInfo
    {
        public GridViewCellInfo(GridViewCell cell)
        {
            Item = cell.DataContext;
            Column = cell.Column;
        }

        public object Item { get; }

        public GridViewColumn Column { get; }
    }
}
