// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Gives each data point a legend entry, titled by TitleBinding.
    /// </summary>
    public class DataPointLegendSettings
    {
        public DataPointBinding TitleBinding { get; set; }
    }
}
