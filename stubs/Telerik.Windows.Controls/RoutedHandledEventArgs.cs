// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Routed event arguments whose Handled flag the handlers set.
    /// </summary>
    public class RoutedHandledEventArgs : RadRoutedEventArgs
    {
        public RoutedHandledEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
