using System.Collections.ObjectModel;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// This class represents a tree item of the MMS selection control
    /// </summary>
    public sealed class MmsTreeItem
    {
        #region Properties ----------

        // Flags whether the item is a group (root) item or not
        public bool IsRootItem { get; set; }

        // Gets or sets the name of the MMS
        public string Name { get; set; }

        // Gets or sets the displayed name of the MMS
        public string DisplayName { get; set; }

        #endregion


        #region Construction -------------------
        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="isRootItem">Flags whether the item is a group (root) item or not</param>
        /// <param name="name">The name of the MMS</param>
        /// <param name="displayName">The name displayed for the MMS</param>
        public MmsTreeItem(bool isRootItem, string name, string displayName)
        {
            // Values are stored as given, with no null or empty checks. This class raises no
            // change notifications, so later setter changes will not reach bound views.
            IsRootItem = isRootItem;
            Name = name;
            DisplayName = displayName;
        }
        #endregion
    }

    /// <summary>
    /// This class represents a tree view line of the MMS selection control.
    /// </summary>
    public sealed class MmsSelectorItemViewModel : ViewModelBase
    {
        #region Properties/Indexers ---------------------------------------

        /// <summary>
        /// Gets the tree item of this instance.
        /// </summary>
        public MmsTreeItem Item { get; private set; }

        /// <summary>
        /// Gets the hierarchically sub-ordinated children of this item.
        /// </summary>
        public ObservableCollection<MmsSelectorItemViewModel> Children { get; private set; }

        #endregion
        #region Construction --------------------------------------------

        /// <summary>
        /// The constructor of the class.
        /// <param name="item">The tree item of the view model.</param>
        /// </summary>
        public MmsSelectorItemViewModel (MmsTreeItem item)
        {
            // --- Initialize members
            Item = item;
            // Children starts empty and its setter is private, so the collection instance stays
            // the same for the life of this view model. Add or remove entries on it instead of
            // replacing it. ObservableCollection reports each add and remove, so bound tree views
            // follow the changes.
            Children = new ObservableCollection<MmsSelectorItemViewModel>();
        }
        #endregion
    }
}
