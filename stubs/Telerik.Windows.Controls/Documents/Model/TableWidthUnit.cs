// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// The width of a table or cell: Auto, or a fixed number of pixels.
    /// </summary>
    public class TableWidthUnit
    {
        public TableWidthUnit(double value)
        {
            Type = TableWidthUnitType.Fixed;
            Value = value;
        }

        public TableWidthUnit(TableWidthUnitType type)
        {
            Type = type;
        }

        public TableWidthUnitType Type { get; }

        public double Value { get; }
    }
}
