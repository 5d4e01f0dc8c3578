// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// The slices of a RadPieChart, one per item, sized by ValueBinding. The stand-in lists each
    /// slice as its legend title and value.
    /// </summary>
    public class PieSeries : ChartSeries
    {
        public AngleRange AngleRange { get; set; }

        public bool ShowLabels { get; set; } = true;

        public DataPointBinding ValueBinding { get; set; }

        public DataPointLegendSettings LegendSettings { get; set; }

        protected override string PointText(object item)
        {
            return LegendSettings?.TitleBinding?.GetValue(item) + ": " + ValueBinding?.GetValue(item);
        }
    }
}
