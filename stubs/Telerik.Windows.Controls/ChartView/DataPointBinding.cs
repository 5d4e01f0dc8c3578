// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Reads a value (a category, a value or a legend title) of a series item.
    /// </summary>
    public abstract class DataPointBinding
    {
        public abstract object GetValue(object instance);
    }
}
