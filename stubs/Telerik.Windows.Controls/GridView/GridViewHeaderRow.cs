// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// The row of column headers. The stand-in grid shows the inner DataGrid's own headers, so no
    /// GridViewHeaderRow is in its visual tree.
    /// </summary>
    public class GridViewHeaderRow : Control
    {
        /// <summary>
        /// The header cells in the row, in their order on screen.
        /// </summary>
        public IList<GridViewHeaderCell> Cells => this.ChildrenOfType<GridViewHeaderCell>().ToList();
    }
}
