// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls.Legend
{
    /// <summary>
    /// A legend entry: its title and the series it stands for.
    /// </summary>
    public class LegendItem
    {
        public string Title { get; set; }

        public object Presenter { get; set; }
    }
}
