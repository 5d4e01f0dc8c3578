// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A menu; Orientation lays the items out in a row or a column.
    /// </summary>
    public class RadMenu : Menu
    {
        private Orientation _orientation = Orientation.Horizontal;

        public Orientation Orientation
        {
            get => _orientation;
            set
            {
                _orientation = value;
                var panel = new FrameworkElementFactory(typeof(StackPanel));
                panel.SetValue(StackPanel.OrientationProperty, value);
                ItemsPanel = new ItemsPanelTemplate(panel);
            }
        }
    }
}
