// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Charting
{
    /// <summary>
    /// A point of a chart series; DataItem is the bound item it was made from.
    /// </summary>
    public class DataPoint
    {
        public object DataItem { get; set; }
    }
}
