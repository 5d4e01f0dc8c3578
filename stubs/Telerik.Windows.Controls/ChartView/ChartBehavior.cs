// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A behaviour added to a chart's Behaviors.
    /// </summary>
    public abstract class ChartBehavior
    {
    }
}
