// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The columns of a grid; each column learns which grid holds it and takes the grid's
    /// DataContext, so its bindings (IsVisible, Width) read the grid's view model.
    /// </summary>
    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
        private readonly GridViewDataControl _owner;

        internal GridViewColumnCollection(GridViewDataControl owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The column with the given UniqueName, or null.
        /// </summary>
        public GridViewColumn this[string uniqueName] => this.FirstOrDefault(column => column.UniqueName == uniqueName);

        protected override void InsertItem(int index, GridViewColumn item)
        {
            Adopt(item);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, GridViewColumn item)
        {
            this[index].DataControl = null;
            Adopt(item);
            base.SetItem(index, item);
        }

        private void Adopt(GridViewColumn item)
        {
            item.DataControl = _owner;
            item.SetBinding(FrameworkContentElement.DataContextProperty, new Binding(nameof(_owner.DataContext)) { Source = _owner });
        }

        protected override void RemoveItem(int index)
        {
            this[index].DataControl = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var column in this)
            {
                column.DataControl = null;
            }

            base.ClearItems();
        }
    }
}
