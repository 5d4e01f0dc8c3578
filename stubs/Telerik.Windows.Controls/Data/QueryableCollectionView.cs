// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// A view over a source collection that shows the items passing FilterDescriptors, in the order
    /// of SortDescriptors, and follows changes of the source. The stand-in forms no groups: Groups
    /// stays empty.
    /// </summary>
    public class QueryableCollectionView : IEnumerable, INotifyCollectionChanged, IDisposable
    {
        private readonly IEnumerable _sourceCollection;
        private List<object> _view = new List<object>();

        public QueryableCollectionView(IEnumerable sourceCollection)
        {
            _sourceCollection = sourceCollection;
            if (_sourceCollection is INotifyCollectionChanged source)
            {
                source.CollectionChanged += OnSourceChanged;
            }

            FilterDescriptors.CollectionChanged += OnSourceChanged;
            FilterDescriptors.ItemChanged += OnDescriptorChanged;
            SortDescriptors.CollectionChanged += OnSourceChanged;
            SortDescriptors.ItemChanged += OnDescriptorChanged;
            Refresh();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();

        public SortDescriptorCollection SortDescriptors { get; } = new SortDescriptorCollection();

        public GroupDescriptorCollection GroupDescriptors { get; } = new GroupDescriptorCollection();

        public bool IsGrouped => GroupDescriptors.Count > 0;

        public ReadOnlyObservableCollection<object> Groups { get; } =
            new ReadOnlyObservableCollection<object>(new ObservableCollection<object>());

        public int Count => _view.Count;

        /// <summary>
        /// The number of items that pass the filters; the stand-in pages nothing, so it equals Count.
        /// </summary>
        public int TotalItemCount => _view.Count;

        /// <summary>
        /// The number of items the view shows; the stand-in pages nothing, so it equals Count.
        /// </summary>
        public int ItemCount => _view.Count;

        public Predicate<object> Filter { get; set; }

        public void Refresh()
        {
            _view = DescriptorProcessor.Apply(_sourceCollection, FilterDescriptors, SortDescriptors);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public IEnumerator GetEnumerator()
        {
            return _view.GetEnumerator();
        }

        public void Dispose()
        {
            if (_sourceCollection is INotifyCollectionChanged source)
            {
                source.CollectionChanged -= OnSourceChanged;
            }

            FilterDescriptors.CollectionChanged -= OnSourceChanged;
            FilterDescriptors.ItemChanged -= OnDescriptorChanged;
            SortDescriptors.CollectionChanged -= OnSourceChanged;
            SortDescriptors.ItemChanged -= OnDescriptorChanged;
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        private void OnDescriptorChanged<T>(object sender, ItemChangedEventArgs<T> e)
        {
            Refresh();
        }
    }
}
