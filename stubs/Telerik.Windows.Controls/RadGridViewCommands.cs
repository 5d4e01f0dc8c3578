// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The grid commands that menu items bind to.
    /// </summary>
    public static class RadGridViewCommands
    {
        public static RoutedUICommand Copy { get; } = new RoutedUICommand("Copy", "Copy", typeof(RadGridViewCommands));
    }
}
