// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// A group of a QueryableCollectionView: bottom-level groups hold Items, the others Subgroups.
    /// </summary>
    public class QueryableCollectionViewGroup : IGroup
    {
        public QueryableCollectionViewGroup(object key)
        {
            Key = key;
        }

        public object Key { get; }

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        public ObservableCollection<object> Subgroups { get; } = new ObservableCollection<object>();

        public bool IsBottomLevel => Subgroups.Count == 0;
    }
}
