// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// The fills that a chart gives its series or points, in order.
    /// </summary>
    public class ChartPalette
    {
        public Collection<PaletteEntry> GlobalEntries { get; } = new Collection<PaletteEntry>();
    }
}
