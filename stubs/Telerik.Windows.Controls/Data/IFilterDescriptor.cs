// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// A filter over data items.
    /// </summary>
    public interface IFilterDescriptor : INotifyPropertyChanged
    {
        bool SatisfiesFilter(object dataItem);
    }
}
