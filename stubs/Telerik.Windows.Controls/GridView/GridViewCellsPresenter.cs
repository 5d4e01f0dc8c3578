// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// The cells of a GridViewRow; each cell is a GridViewCell.
    /// </summary>
    internal sealed class GridViewCellsPresenter : DataGridCellsPresenter
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewCell();
        }
    }
}
