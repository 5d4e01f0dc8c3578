// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A series of a RadCartesianChart.
    /// </summary>
    public abstract class CartesianSeries : ChartSeries
    {
    }
}
