// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Arguments of an event raised before a change; setting Cancel stops the change.
    /// </summary>
    public class CancelRoutedEventArgs : RadRoutedEventArgs
    {
        public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }
    }
}
