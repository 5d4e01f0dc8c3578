// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Media;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// The fill and stroke of one palette entry.
    /// </summary>
    public struct PaletteEntry
    {
        public PaletteEntry(Brush fill, Brush stroke)
        {
            Fill = fill;
            Stroke = stroke;
        }

        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }
    }
}
