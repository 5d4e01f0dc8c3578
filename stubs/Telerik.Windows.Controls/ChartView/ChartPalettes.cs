// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// The predefined palettes.
    /// </summary>
    public static class ChartPalettes
    {
        public static ChartPalette Windows8 { get; } = new ChartPalette();
    }
}
