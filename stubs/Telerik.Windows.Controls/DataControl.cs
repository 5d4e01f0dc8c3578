// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A control that shows the items of ItemsSource and keeps a selection of them. SelectedItem is
    /// the first of SelectedItems; SelectionChanged reports each change.
    /// </summary>
    public class DataControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(DataControl),
            new PropertyMetadata(null, (d, e) => ((DataControl)d).OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(DataControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DataControl)d).OnSelectedItemChanged(e.NewValue)));

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectionChanged), RoutingStrategy.Bubble, typeof(EventHandler<SelectionChangeEventArgs>), typeof(DataControl));

        private bool _updatingSelection;

        public DataControl()
        {
            SelectedItems.CollectionChanged += OnSelectedItemsChanged;
        }

        public event EventHandler<SelectionChangeEventArgs> SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataItemCollection Items { get; } = new DataItemCollection();

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        /// <summary>
        /// Rebuilds Items from ItemsSource.
        /// </summary>
        protected void RefreshItems()
        {
            Items.Reset(ProcessItems(ItemsSource));
            OnItemsRefreshed();
        }

        /// <summary>
        /// The items of the source that Items shows, in order.
        /// </summary>
        protected virtual IEnumerable<object> ProcessItems(IEnumerable source)
        {
            return source?.Cast<object>() ?? Enumerable.Empty<object>();
        }

        protected virtual void OnItemsRefreshed()
        {
        }

        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= OnSourceCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newSource)
            {
                newSource.CollectionChanged += OnSourceCollectionChanged;
            }

            RefreshItems();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshItems();
        }

        private void OnSelectedItemChanged(object item)
        {
            if (_updatingSelection)
            {
                return;
            }

            if (item == null)
            {
                SelectedItems.Clear();
            }
            else if (!SelectedItems.Contains(item))
            {
                var removed = SelectedItems.ToList();
                _updatingSelection = true;
                SelectedItems.Clear();
                SelectedItems.Add(item);
                _updatingSelection = false;
                RaiseEvent(new SelectionChangeEventArgs(SelectionChangedEvent, removed, new List<object> { item }) { Source = this });
            }
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_updatingSelection)
            {
                return;
            }

            _updatingSelection = true;
            SelectedItem = SelectedItems.FirstOrDefault();
            _updatingSelection = false;
            // Clearing SelectedItems is a Reset with no OldItems, so this stub reports no removed
            // items, where Telerik lists the items that were deselected.
            RaiseEvent(new SelectionChangeEventArgs(SelectionChangedEvent,
                (IList)e.OldItems ?? new List<object>(), (IList)e.NewItems ?? new List<object>()) { Source = this });
        }
    }
}
