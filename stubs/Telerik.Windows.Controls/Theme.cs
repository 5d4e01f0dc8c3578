// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A visual theme of the Telerik controls. The stand-in draws no themes, so a theme only
    /// passes from one control to another.
    /// </summary>
    public class Theme
    {
    }
}
