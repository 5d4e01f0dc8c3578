// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;

namespace Telerik.Windows.Controls.Docking
{
    /// <summary>
    /// The indicators shown while a pane is dragged; IsCenterIndicatorVisible offers docking into the
    /// centre.
    /// </summary>
    public class Compass : Control
    {
        public bool IsCenterIndicatorVisible { get; set; } = true;
    }
}
