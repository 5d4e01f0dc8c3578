// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls.Docking
{
    /// <summary>
    /// Where a split container is docked.
    /// </summary>
    public enum DockState
    {
        DockedBottom
    }
}
