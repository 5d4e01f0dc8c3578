/*
 * Code-behind that turns WPF tree and search box events into view model calls. Expand and select
 * events run LoadCommand with a MapEventArgs that carries the tree. A left-button drag of an agent
 * or group node ends in CompleteDragOperation. Edits in the search box run SearchClientCommand.
 * Expansion state lives on the item view models, so the expand methods set IsExpanded recursively,
 * and tree containers are found by walking the item container generators.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Views
{
    /// <summary>
    /// The client and server tree. Expanding or selecting a node asks the view model to load its
    /// children, a selection is handed to the view model, a typed search goes to its search
    /// command, and a client or group dropped on a node is moved there by the view model.
    /// </summary>
    public partial class ClientsTree : UserControl
    {
        public ClientsTree()
        {
            InitializeComponent();
            // Handling the bubbled Expanded event at the tree lets one handler serve every
            // TreeViewItem, including nodes created later.
            tree.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnItemExpanded));
        }

        /// <summary>
        /// Null until a ClientsTreeViewModel is the DataContext; callers use ?. or check it, so
        /// events before binding do nothing.
        /// </summary>
        private ClientsTreeViewModel ViewModel => DataContext as ClientsTreeViewModel;

        /// <summary>
        /// Expands every loaded node, or collapses them all when the first root is expanded.
        /// </summary>
        public void ExpandCollapseAll()
        {
            // With no view model or no roots, null != true makes expand true, and SetExpanded then
            // returns at once on null items.
            var expand = ViewModel?.Items.FirstOrDefault()?.IsExpanded != true;
            SetExpanded(ViewModel?.Items, expand);
        }

        public void ExpandAll()
        {
            SetExpanded(ViewModel?.Items, true);
        }

        public void BringItemIntoView(ClientTreeItemViewModel item)
        {
            if (item == null) return;
            var container = FindContainer(tree, item);
            container?.BringIntoView();
        }

        /// <summary>
        /// Sets each item before its children, depth first; it reaches only children already
        /// present in the Children collections.
        /// </summary>
        private static void SetExpanded(System.Collections.Generic.IEnumerable<TreeViewItemViewModel> items, bool expand)
        {
            if (items == null) return;
            foreach (var item in items)
            {
                item.IsExpanded = expand;
                SetExpanded(item.Children, expand);
            }
        }

        /// <summary>
        /// Depth-first search through the generators; a container exists only for generated nodes,
        /// so an item under a never-generated parent gives null.
        /// </summary>
        private static TreeViewItem FindContainer(ItemsControl parent, object item)
        {
            if (parent.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem found) return found;
            foreach (var child in parent.Items)
            {
                // An item with no generated container is skipped together with its whole subtree.
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem container)
                {
                    var result = FindContainer(container, item);
                    if (result != null) return result;
                }
            }
            return null;
        }

        private void OnItemExpanded(object sender, RoutedEventArgs e)
        {
            ViewModel?.LoadCommand.Execute(new MapEventArgs { EventArgs = e, Sender = tree });
        }

        /// <summary>
        /// A selected node also loads its children, so a node not loaded yet gets its expander.
        /// </summary>
        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A new value that is not a ClientTreeItemViewModel is ignored.
            if (ViewModel != null && e.NewValue is ClientTreeItemViewModel item)
            {
                ViewModel.SelectedItem = item;
                var container = FindContainer(tree, item);
                if (container != null)
                {
                    // The created Expanded args take the container as source, so LoadCommand
                    // receives the same shape as a real expand.
                    ViewModel.LoadCommand.Execute(new MapEventArgs
                    {
                        EventArgs = new RoutedEventArgs(TreeViewItem.ExpandedEvent, container),
                        Sender = tree
                    });
                }
            }
        }

        private void OnTreeMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only with the left button held over an agent or group node; DoDragDrop
            // blocks until the drop ends.
            if (e.LeftButton == MouseButtonState.Pressed && (e.OriginalSource as FrameworkElement)?.DataContext is ClientTreeItemViewModel source
                && (source.Type.IsAgent() || source.Type.IsGroup()))
            {
                DragDrop.DoDragDrop(tree, source, DragDropEffects.Move);
            }
        }

        private void OnTreeDrop(object sender, DragEventArgs e)
        {
            // The payload is the dragged view model itself; data from any other drag source gives
            // null and is ignored.
            var source = e.Data.GetData(typeof(ClientTreeItemViewModel)) as ClientTreeItemViewModel;
            // A drop on the dragged node itself, or on a node whose type cannot have children,
            // does nothing.
            if (source != null && (e.OriginalSource as FrameworkElement)?.DataContext is ClientTreeItemViewModel target
                && target != source && target.Type.CanHaveChildren())
            {
                ViewModel?.CompleteDragOperation(source, target);
            }
        }

        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // The old value is null and the new value is the whole box text, so each edit sends
            // the full current search string.
            ViewModel?.SearchClientCommand.Execute(new MapEventArgs
            {
                EventArgs = new RoutedPropertyChangedEventArgs<string>(null, searchBox.Text),
                Sender = searchBox
            });
        }
    }
}
