// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// An item of a RadTreeView; Item is the data item it shows. While IsLoadOnDemandEnabled is
    /// set, selecting or expanding it raises LoadOnDemand, which asks for its children.
    /// </summary>
    public class RadTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IsLoadOnDemandEnabledProperty = DependencyProperty.Register(
            nameof(IsLoadOnDemandEnabled), typeof(bool), typeof(RadTreeViewItem), new PropertyMetadata(false));

        public static readonly RoutedEvent LoadOnDemandEvent = EventManager.RegisterRoutedEvent(
            "LoadOnDemand", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadTreeViewItem));

        public bool IsLoadOnDemandEnabled
        {
            get => (bool)GetValue(IsLoadOnDemandEnabledProperty);
            set => SetValue(IsLoadOnDemandEnabledProperty, value);
        }

        public object Item
        {
            get
            {
                var owner = ItemsControl.ItemsControlFromItemContainer(this);
                var item = owner?.ItemContainerGenerator.ItemFromContainer(this);
                return item == null || item == DependencyProperty.UnsetValue ? this : item;
            }
        }

        internal void ExpandAllItems()
        {
            IsExpanded = true;
            foreach (var item in Items)
            {
                (ItemContainerGenerator.ContainerFromItem(item) as RadTreeViewItem)?.ExpandAllItems();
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
            if (element is RadTreeViewItem container && OwnerTree?.ExpandsAll == true)
            {
                container.IsExpanded = true;
            }
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            RequestChildren();
        }

        protected override void OnExpanded(RoutedEventArgs e)
        {
            base.OnExpanded(e);
            RequestChildren();
        }

        private RadTreeView OwnerTree => ItemsControl.ItemsControlFromItemContainer(this) is RadTreeView tree
            ? tree
            : (ItemsControl.ItemsControlFromItemContainer(this) as RadTreeViewItem)?.OwnerTree;

        private void RequestChildren()
        {
            if (IsLoadOnDemandEnabled)
            {
                // Nothing here marks the item as loading. Telerik's RadTreeViewItem also has
                // IsLoadingOnDemand, which shows a loading indicator until a handler clears it;
                // this stub neither offers nor sets it.
                RaiseEvent(new RoutedEventArgs(LoadOnDemandEvent, this));
            }
        }
    }
}
