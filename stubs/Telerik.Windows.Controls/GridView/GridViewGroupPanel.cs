// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// The panel where columns are dropped to group by them. The stand-in forms no groups and
    /// shows none.
    /// </summary>
    public class GridViewGroupPanel : Control
    {
    }
}
