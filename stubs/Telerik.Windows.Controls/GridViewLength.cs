// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The width of a grid column: a number of pixels, or Auto, SizeToHeader.
    /// </summary>
    public struct GridViewLength
    {
        public GridViewLength(double value) : this(new DataGridLength(value))
        {
        }

        public GridViewLength(double value, GridViewLengthUnitType type)
            : this(type == GridViewLengthUnitType.Auto ? DataGridLength.Auto : new DataGridLength(value))
        {
        }

        private GridViewLength(DataGridLength length)
        {
            Length = length;
        }

        public static GridViewLength Auto => new GridViewLength(DataGridLength.Auto);

        public static GridViewLength SizeToHeader => new GridViewLength(DataGridLength.SizeToHeader);

        public bool IsAuto => Length.IsAuto;

        public double Value => Length.Value;

        internal DataGridLength Length { get; }
    }
}
