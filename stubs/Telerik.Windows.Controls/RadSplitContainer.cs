// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A group of pane groups in a RadDocking; InitialPosition names the side it starts docked to.
    /// </summary>
    public class RadSplitContainer : ItemsControl
    {
        public DockState InitialPosition { get; set; }
    }
}
