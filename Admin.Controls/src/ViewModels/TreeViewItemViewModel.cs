using System.Collections.ObjectModel;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// A node of a tree that the view binds to: its parent, its children and the expanded,
    /// selected and checked states of its tree item.
    /// </summary>
    public class TreeViewItemViewModel : ViewModel
    {
        private readonly ObservableCollection<TreeViewItemViewModel> _children = new ObservableCollection<TreeViewItemViewModel>();

        public TreeViewItemViewModel(TreeViewItemViewModel parent)
        {
            Parent = parent;
        }

        public TreeViewItemViewModel Parent { get; protected set; }

        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get { return _children; }
        }

        public bool IsExpanded
        {
            get { return GetValue<bool>("IsExpanded", false); }
            set
            {
                if (SetValue("IsExpanded", value))
                    NotifyPropertyChanged("Expanded");
            }
        }

        /// <summary>
        /// The same state as IsExpanded.
        /// </summary>
        public bool Expanded
        {
            get { return IsExpanded; }
            set { IsExpanded = value; }
        }

        public bool IsSelected
        {
            get { return GetValue<bool>("IsSelected", false); }
            set { SetValue("IsSelected", value); }
        }

        /// <summary>
        /// True while the children have not been loaded; the tree then asks for them when the item
        /// is opened.
        /// </summary>
        public bool IsLoadOnDemandEnabled
        {
            get { return GetValue<bool>("IsLoadOnDemandEnabled", true); }
            set { SetValue("IsLoadOnDemandEnabled", value); }
        }

        /// <summary>
        /// True while the children are being fetched.
        /// </summary>
        public bool IsLoadingOnDemand
        {
            get { return GetValue<bool>("IsLoadingOnDemand", false); }
            set { SetValue("IsLoadingOnDemand", value); }
        }

        /// <summary>
        /// Null when only some of the children are checked.
        /// </summary>
        public bool? IsChecked
        {
            get { return GetValue<bool?>("IsChecked", false); }
            set { SetValue("IsChecked", value); }
        }
    }
}
