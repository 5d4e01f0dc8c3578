// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A tree view whose item containers are RadTreeViewItems. Unlike the WPF tree, SelectedItem
    /// can be set, and bound two ways. LoadOnDemand is raised by an item that asks for its children.
    /// </summary>
    public class RadTreeView : TreeView
    {
        public static new readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(RadTreeView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectionChanged), RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(RadTreeView));

        private bool _updatingSelection;

        public event SelectionChangedEventHandler SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        public event RoutedEventHandler LoadOnDemand
        {
            add => AddHandler(RadTreeViewItem.LoadOnDemandEvent, value);
            remove => RemoveHandler(RadTreeViewItem.LoadOnDemandEvent, value);
        }

        public new object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// The stand-in draws no lines between the items, so this only keeps the setting.
        /// </summary>
        public bool IsRootLinesEnabled { get; set; } = true;

        internal bool ExpandsAll { get; private set; }

        /// <summary>
        /// Expands every item, including the items shown later.
        /// </summary>
        public void ExpandAll()
        {
            ExpandsAll = true;
            foreach (var item in Items)
            {
                if (ItemContainerGenerator.ContainerFromItem(item) is RadTreeViewItem container)
                {
                    container.ExpandAllItems();
                }
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadTreeViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (ExpandsAll && element is RadTreeViewItem container)
            {
                container.IsExpanded = true;
            }

            if (item != null && Equals(item, SelectedItem) && element is TreeViewItem selected)
            {
                selected.IsSelected = true;
            }
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            if (!_updatingSelection)
            {
                _updatingSelection = true;
                SelectedItem = base.SelectedItem;
                _updatingSelection = false;
            }

            // SelectionChanged here carries at most one removed and one added item, because this
            // stub selects a single item at a time; Telerik's RadTreeView also offers multiple and
            // extended selection through its SelectionMode, which this stub lacks.
            RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent,
                e.OldValue == null ? new object[0] : new[] { e.OldValue },
                e.NewValue == null ? new object[0] : new[] { e.NewValue }));
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tree = (RadTreeView)d;
            if (tree._updatingSelection)
            {
                return;
            }

            tree._updatingSelection = true;
            var container = FindContainer(tree, e.NewValue);
            if (container != null)
            {
                container.IsSelected = true;
            }
            else if (e.NewValue == null && tree.ItemContainerGenerator.ContainerFromItem(tree.SelectedValue) is TreeViewItem old)
            {
                old.IsSelected = false;
            }

            tree._updatingSelection = false;
        }

        /// <summary>
        /// The container of the item among the containers generated so far.
        /// </summary>
        private static TreeViewItem FindContainer(ItemsControl parent, object item)
        {
            if (item == null)
            {
                return null;
            }

            if (parent.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem container)
            {
                return container;
            }

            foreach (var child in (IEnumerable)parent.Items)
            {
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is ItemsControl childContainer)
                {
                    var found = FindContainer(childContainer, item);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }
    }
}
