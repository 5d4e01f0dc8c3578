// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.ComponentModel;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// The filter of one column: its distinct values and its field filters. It is active while
    /// either is.
    /// </summary>
    public class ColumnFilterDescriptor : IFilterDescriptor
    {
        public ColumnFilterDescriptor(GridViewColumn column)
        {
            Column = column;
            DistinctFilter.PropertyChanged += (s, e) => OnPropertyChanged(nameof(DistinctFilter));
            FieldFilter.PropertyChanged += (s, e) => OnPropertyChanged(nameof(FieldFilter));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public GridViewColumn Column { get; }

        public DistinctValuesFilterDescriptor DistinctFilter { get; } = new DistinctValuesFilterDescriptor();

        public FieldFilterDescriptor FieldFilter { get; } = new FieldFilterDescriptor();

        public bool IsActive => DistinctFilter.IsActive || FieldFilter.IsActive;

        public void Clear()
        {
            DistinctFilter.Clear();
            FieldFilter.Clear();
        }

        public bool SatisfiesFilter(object dataItem)
        {
            var value = (Column as GridViewBoundColumnBase)?.GetValueForItem(dataItem);
            return DistinctFilter.Matches(value) && FieldFilter.Matches(value);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
