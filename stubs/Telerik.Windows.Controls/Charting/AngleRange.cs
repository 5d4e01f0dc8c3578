// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Charting
{
    /// <summary>
    /// The part of the circle a pie covers, in degrees.
    /// </summary>
    public struct AngleRange
    {
        public double StartAngle { get; set; }

        public double SweepAngle { get; set; }
    }
}
