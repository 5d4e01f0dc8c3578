// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;

namespace Telerik.Windows.Controls.Docking
{
    /// <summary>
    /// Arguments of RadDocking.PreviewShowCompass: the compass about to be shown.
    /// </summary>
    public class PreviewShowCompassEventArgs : RadRoutedEventArgs
    {
        public PreviewShowCompassEventArgs(RoutedEvent routedEvent, object source, Compass compass) : base(routedEvent, source)
        {
            Compass = compass;
        }

        public Compass Compass { get; }
    }
}
