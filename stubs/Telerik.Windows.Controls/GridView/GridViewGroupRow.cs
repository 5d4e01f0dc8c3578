// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// The header row of a group. The stand-in forms no groups, so it shows none.
    /// </summary>
    public class GridViewGroupRow : Control
    {
        public IGroup Group { get; set; }

        public bool IsExpanded { get; set; }
    }
}
