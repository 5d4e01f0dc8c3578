// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;

namespace Telerik.Windows.Controls.Docking
{
    /// <summary>
    /// Arguments of the docking events raised when panes are pinned, unpinned, shown or closed.
    /// </summary>
    public class StateChangeEventArgs : RadRoutedEventArgs
    {
        public StateChangeEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
