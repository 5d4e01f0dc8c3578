// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// Groups data items by the property named Member.
    /// </summary>
    public class GroupDescriptor : IGroupDescriptor
    {
        private string _member;
        private ListSortDirection? _sortDirection;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Member
        {
            get => _member;
            set
            {
                _member = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Member)));
            }
        }

        public ListSortDirection? SortDirection
        {
            get => _sortDirection;
            set
            {
                _sortDirection = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SortDirection)));
            }
        }
    }
}
