/*
 * Tree node view model that wraps one FileFolderItem under a parent node. AdditionalData is an
 * untyped slot that callers fill in themselves.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class FileFolderSelectorItemViewModel : TreeViewItemViewModel
    {
        #region public properties
        public FileFolderItem Item { get; private set; }
        public object AdditionalData { get; set; }
        #endregion

        #region ctor & public methods
        public FileFolderSelectorItemViewModel(TreeViewItemViewModel parent, FileFolderItem item)
            : base(parent)
        {
            Item = item;
        }

        /// <summary>
        /// The constructor accepts a null item, so this falls back to the base text; otherwise the
        /// node shows the item's ScreenName.
        /// </summary>
        public override string ToString()
        {
            if (Item == null)
            {
                return base.ToString();
            }
            return Item.ToString();
        }
        #endregion
    }
}
