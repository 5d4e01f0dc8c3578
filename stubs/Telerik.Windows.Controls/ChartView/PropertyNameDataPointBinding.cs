// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Reads the item's property of the given name.
    /// </summary>
    public class PropertyNameDataPointBinding : DataPointBinding
    {
        public string PropertyName { get; set; }

        public override object GetValue(object instance)
        {
            return instance?.GetType().GetProperty(PropertyName)?.GetValue(instance);
        }
    }
}
