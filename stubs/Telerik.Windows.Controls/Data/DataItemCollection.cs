// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// The items a data control shows. The stand-in forms no groups: Groups stays empty.
    /// </summary>
    public class DataItemCollection : ObservableCollection<object>
    {
        public ReadOnlyObservableCollection<object> Groups { get; } =
            new ReadOnlyObservableCollection<object>(new ObservableCollection<object>());

        internal void Reset(IEnumerable<object> items)
        {
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
    }
}
