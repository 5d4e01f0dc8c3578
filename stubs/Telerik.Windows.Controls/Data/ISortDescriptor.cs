// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// A sort order over data items.
    /// </summary>
    public interface ISortDescriptor : INotifyPropertyChanged
    {
        ListSortDirection SortDirection { get; set; }

        object GetSortValue(object dataItem);
    }
}
