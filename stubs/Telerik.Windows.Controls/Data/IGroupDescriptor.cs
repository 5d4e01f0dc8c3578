// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// A grouping of data items.
    /// </summary>
    public interface IGroupDescriptor : INotifyPropertyChanged
    {
        ListSortDirection? SortDirection { get; set; }
    }
}
