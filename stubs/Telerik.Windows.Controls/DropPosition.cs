// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Where a dragged item lands relative to the item under the pointer.
    /// </summary>
    public enum DropPosition
    {
        Before,
        Inside,
        After
    }
}
