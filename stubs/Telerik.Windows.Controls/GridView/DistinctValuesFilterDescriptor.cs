// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// Lets through the items whose value is one of DistinctValues; active while it holds any.
    /// </summary>
    public class DistinctValuesFilterDescriptor : INotifyPropertyChanged
    {
        public DistinctValuesFilterDescriptor()
        {
            DistinctValues.CollectionChanged += (s, e) =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DistinctValues)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<object> DistinctValues { get; } = new ObservableCollection<object>();

        public bool IsActive => DistinctValues.Count > 0;

        public void AddDistinctValue(object value)
        {
            DistinctValues.Add(value);
        }

        public void Clear()
        {
            DistinctValues.Clear();
        }

        internal bool Matches(object value)
        {
            return !IsActive || DistinctValues.Any(v => Equals(v, value) || Equals(v?.ToString(), value?.ToString()));
        }
    }
}
