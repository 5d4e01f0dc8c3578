// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Linq;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// A cell of a RadGridView row.
    /// </summary>
    public class GridViewCell : DataGridCell
    {
        /// <summary>
        /// The grid column the cell is shown in, or null outside a RadGridView.
        /// </summary>
        public new GridViewColumn Column =>
            this.ParentOfType<GridViewDataControl>()?.Columns.FirstOrDefault(c => c.ShownColumn == base.Column);
    }
}
