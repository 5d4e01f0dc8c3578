// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// A column header cell of a GridViewHeaderRow.
    /// </summary>
    public class GridViewHeaderCell : Control
    {
    }
}
