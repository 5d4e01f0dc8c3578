// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A grid of items with columns, filtering and sorting by descriptors. It draws its rows with a
    /// plain DataGrid whose rows are GridViewRows. When ItemsSource is a QueryableCollectionView,
    /// the grid's filter and sort descriptors are handed to that view, which then filters and sorts.
    /// The stand-in forms no groups: GroupDescriptors are kept but not applied.
    /// </summary>
    public class GridViewDataControl : DataControl
    {
        public static readonly DependencyProperty IsFilteringAllowedProperty = DependencyProperty.Register(
            nameof(IsFilteringAllowed), typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowGroupPanelProperty = DependencyProperty.Register(
            nameof(ShowGroupPanel), typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowColumnHeadersProperty = DependencyProperty.Register(
            nameof(ShowColumnHeaders), typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowColumnFootersProperty = DependencyProperty.Register(
            nameof(ShowColumnFooters), typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(false));

        public static readonly DependencyProperty FrozenColumnCountProperty = DependencyProperty.Register(
            nameof(FrozenColumnCount), typeof(int), typeof(GridViewDataControl), new PropertyMetadata(0));

        public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(
            nameof(AutoGenerateColumns), typeof(bool), typeof(GridViewDataControl),
            new PropertyMetadata(true, (d, e) => ((GridViewDataControl)d).BuildColumns()));

        public static readonly DependencyProperty RowDetailsTemplateProperty = DependencyProperty.Register(
            nameof(RowDetailsTemplate), typeof(DataTemplate), typeof(GridViewDataControl), new PropertyMetadata(null));

        public static readonly RoutedEvent FilteredEvent = EventManager.RegisterRoutedEvent(
            nameof(Filtered), RoutingStrategy.Bubble, typeof(EventHandler<GridViewFilteredEventArgs>), typeof(GridViewDataControl));

        private GridViewItemsHost _host;
        private int _deferLevel;
        private bool _updatingHost;

        static GridViewDataControl()
        {
            var host = new FrameworkElementFactory(typeof(GridViewItemsHost), "PART_ItemsHost");
            TemplateProperty.OverrideMetadata(typeof(GridViewDataControl),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(GridViewDataControl)) { VisualTree = host }));
        }

        public GridViewDataControl()
        {
            Columns = new GridViewColumnCollection(this);
            Columns.CollectionChanged += (s, e) => BuildColumns();
            FilterDescriptors.CollectionChanged += OnFilterDescriptorsChanged;
            FilterDescriptors.ItemChanged += (s, e) => OnFilterDescriptorsChanged(s, null);
            SortDescriptors.CollectionChanged += (s, e) => OnSortDescriptorsChanged();
            SortDescriptors.ItemChanged += (s, e) => OnSortDescriptorsChanged();
            GroupDescriptors.CollectionChanged += (s, e) => Grouped?.Invoke(this, new GridViewGroupedEventArgs());
            SelectedItems.CollectionChanged += OnSelectedItemsChanged;
        }

        public event EventHandler<GridViewFilteredEventArgs> Filtered
        {
            add => AddHandler(FilteredEvent, value);
            remove => RemoveHandler(FilteredEvent, value);
        }

        public event EventHandler<GridViewSortedEventArgs> Sorted;

        public event EventHandler<GridViewGroupedEventArgs> Grouped;

        public event EventHandler<ColumnWidthChangedEventArgs> ColumnWidthChanged;

        public event EventHandler<GridViewColumnEventArgs> ColumnReordered;

        public event EventHandler<GridViewColumnEventArgs> ColumnDisplayIndexChanged;

        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public event EventHandler<RowUnloadedEventArgs> RowUnloaded;

        /// <summary>
        /// Nothing in this stub raises this event; Telerik raises it when a row's height is
        /// changed.
        /// </summary>
        public event EventHandler<RowResizedEventArgs> RowResized;

        public event EventHandler<RowEventArgs> RowIsExpandedChanged;

        /// <summary>
        /// Never raised here, since the stub forms no groups; Telerik raises it when a group row is
        /// expanded or collapsed.
        /// </summary>
        public event EventHandler<GroupRowEventArgs> GroupRowIsExpandedChanged;

        public event EventHandler<EventArgs> DataLoaded;

        public GridViewColumnCollection Columns { get; }

        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();

        public SortDescriptorCollection SortDescriptors { get; } = new SortDescriptorCollection();

        public GroupDescriptorCollection GroupDescriptors { get; } = new GroupDescriptorCollection();

        public AggregateResultCollection AggregateResults { get; } = new AggregateResultCollection();

        /// <summary>
        /// The cells picked one by one; the stand-in grid's own selection is by row.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GridViewCellInfo> SelectedCells { get; } =
            new System.Collections.ObjectModel.ObservableCollection<GridViewCellInfo>();

        public bool IsFilteringAllowed
        {
            get => (bool)GetValue(IsFilteringAllowedProperty);
            set => SetValue(IsFilteringAllowedProperty, value);
        }

        /// <summary>
        /// This stub's template holds only the row host, so no group panel is drawn whatever this
        /// holds; Telerik shows one above the headers when true.
        /// </summary>
        public bool ShowGroupPanel
        {
            get => (bool)GetValue(ShowGroupPanelProperty);
            set => SetValue(ShowGroupPanelProperty, value);
        }

        public bool ShowColumnHeaders
        {
            get => (bool)GetValue(ShowColumnHeadersProperty);
            set => SetValue(ShowColumnHeadersProperty, value);
        }

        /// <summary>
        /// No footer row is drawn by this stub; Telerik shows a footer row with the columns'
        /// aggregate results when true. Export reads its own options flag, not this property.
        /// </summary>
        public bool ShowColumnFooters
        {
            get => (bool)GetValue(ShowColumnFootersProperty);
            set => SetValue(ShowColumnFootersProperty, value);
        }

        public int FrozenColumnCount
        {
            get => (int)GetValue(FrozenColumnCountProperty);
            set => SetValue(FrozenColumnCountProperty, value);
        }

        public bool AutoGenerateColumns
        {
            get => (bool)GetValue(AutoGenerateColumnsProperty);
            set => SetValue(AutoGenerateColumnsProperty, value);
        }

        public DataTemplate RowDetailsTemplate
        {
            get => (DataTemplate)GetValue(RowDetailsTemplateProperty);
            set => SetValue(RowDetailsTemplateProperty, value);
        }

        /// <summary>
        /// Holds back refreshing the items until the returned object is disposed.
        /// </summary>
        public IDisposable DeferRefresh()
        {
            _deferLevel++;
            return new DeferHelper(this);
        }

        /// <summary>
        /// Adds every item the grid shows to SelectedItems.
        /// </summary>
        public void SelectAll()
        {
            foreach (var item in Items.Where(i => !SelectedItems.Contains(i)).ToList())
            {
                SelectedItems.Add(item);
            }
        }

        /// <summary>
        /// The stand-in forms no groups, so there is no group row to expand.
        /// </summary>
        public void ExpandGroup(IGroup group)
        {
        }

        /// <summary>
        /// Fills AggregateResults with the result of each column's aggregate functions, in column
        /// order, over the items shown.
        /// </summary>
        public void CalculateAggregates()
        {
            AggregateResults.Clear();
            foreach (var column in Columns)
            {
                var values = Items.Select(item => (column as GridViewBoundColumnBase)?.GetValueForItem(item)).ToList();
                foreach (var function in column.AggregateFunctions)
                {
                    AggregateResults.Add(new AggregateResult(function.Calculate(values), function));
                }
            }
        }

        /// <summary>
        /// Writes the visible bound columns of the items shown as comma-separated (Csv) or
        /// tab-separated (Text) lines.
        /// </summary>
        public void Export(Stream stream, GridViewExportOptions options)
        {
            // Here every format except Csv, including Telerik's Html and ExcelML, gives
            // tab-separated text; Telerik writes HTML or ExcelML markup for those.
            var separator = options.Format == ExportFormat.Csv ? "," : "\t";
            var columns = Columns.OfType<GridViewBoundColumnBase>().Where(c => c.IsVisible).ToList();
            var writer = new StreamWriter(stream, new UTF8Encoding(true));
            if (options.ShowColumnHeaders)
            {
                writer.WriteLine(string.Join(separator, columns.Select(c => Quote(c.Header?.ToString(), separator))));
            }

            foreach (var item in Items)
            {
                writer.WriteLine(string.Join(separator, columns.Select(c => Quote(c.GetValueForItem(item)?.ToString(), separator))));
            }

            if (options.ShowColumnFooters)
            {
                writer.WriteLine(string.Join(separator, columns.Select(c => Quote(string.Join(" ",
                    c.AggregateFunctions.Select(f => new AggregateResult(f.Calculate(Items.Select(c.GetValueForItem)), f).FormattedValue)), separator))));
            }

            writer.Flush();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _host = GetTemplateChild("PART_ItemsHost") as GridViewItemsHost;
            if (_host == null)
            {
                return;
            }

            // The inner grid is always read-only, so no cell can be edited here; Telerik's grid
            // allows editing unless IsReadOnly is set.
            _host.IsReadOnly = true;
            _host.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
            _host.ItemsSource = Items;
            _host.SetBinding(DataGrid.RowDetailsTemplateProperty, new Binding(nameof(RowDetailsTemplate)) { Source = this });
            _host.SetBinding(DataGrid.FrozenColumnCountProperty, new Binding(nameof(FrozenColumnCount)) { Source = this });
            _host.SetBinding(DataGrid.HeadersVisibilityProperty, new Binding(nameof(ShowColumnHeaders))
            {
                Source = this,
                Converter = new HeadersVisibilityConverter()
            });
            _host.SelectionChanged += OnHostSelectionChanged;
            _host.LoadingRow += (s, e) => RowLoaded?.Invoke(this, new RowLoadedEventArgs(e.Row as GridViewRow, e.Row.Item));
            _host.UnloadingRow += (s, e) => RowUnloaded?.Invoke(this, new RowUnloadedEventArgs(e.Row as GridViewRow));
            _host.ColumnReordered += OnHostColumnReordered;
            BuildColumns();
        }

        internal void OnColumnFilterChanged(GridViewColumn column)
        {
            var descriptor = column.ColumnFilterDescriptor;
            if (descriptor.IsActive && !FilterDescriptors.Contains(descriptor))
            {
                FilterDescriptors.Add(descriptor);
            }
            else if (!descriptor.IsActive && FilterDescriptors.Contains(descriptor))
            {
                FilterDescriptors.Remove(descriptor);
            }
        }

        internal void OnColumnChanged(GridViewColumn column, DependencyProperty property)
        {
            if (property == GridViewColumn.WidthProperty)
            {
                ColumnWidthChanged?.Invoke(this, new ColumnWidthChangedEventArgs(column));
            }
            else if (property == GridViewColumn.DisplayIndexProperty)
            {
                ColumnDisplayIndexChanged?.Invoke(this, new GridViewColumnEventArgs(column));
            }

            if (!_updatingHost)
            {
                BuildColumns();
            }
        }

        internal void OnRowIsExpandedChanged(GridViewRow row)
        {
            RowIsExpandedChanged?.Invoke(this, new RowEventArgs(row));
        }

        protected override IEnumerable<object> ProcessItems(IEnumerable source)
        {
            return source is QueryableCollectionView
                ? base.ProcessItems(source)
                : DescriptorProcessor.Apply(source, FilterDescriptors, SortDescriptors);
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            HandDescriptorsToView();
            base.OnItemsSourceChanged(oldValue, newValue);
            DataLoaded?.Invoke(this, EventArgs.Empty);
        }

        private void Refresh()
        {
            if (_deferLevel == 0)
            {
                HandDescriptorsToView();
                RefreshItems();
            }
        }

        /// <summary>
        /// Gives a QueryableCollectionView source the grid's filter and sort descriptors.
        /// </summary>
        private void HandDescriptorsToView()
        {
            if (ItemsSource is QueryableCollectionView view)
            {
                Copy(FilterDescriptors, view.FilterDescriptors);
                Copy(SortDescriptors, view.SortDescriptors);
            }
        }

        private static void Copy<T>(RadObservableCollection<T> from, RadObservableCollection<T> to)
        {
            if (from.SequenceEqual(to))
            {
                return;
            }

            to.SuspendNotifications();
            to.Clear();
            to.AddRange(from);
            to.ResumeNotifications();
        }

        private void OnFilterDescriptorsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A column filter taken out of the collection is cleared, so the column shows no
            // filter that no longer applies.
            foreach (var column in Columns.Where(c => c.ColumnFilterDescriptor.IsActive && !FilterDescriptors.Contains(c.ColumnFilterDescriptor)))
            {
                column.ColumnFilterDescriptor.Clear();
            }

            Refresh();
            RaiseEvent(new GridViewFilteredEventArgs(
                e?.NewItems?.OfType<IFilterDescriptor>().ToList() ?? new List<IFilterDescriptor>(),
                e?.OldItems?.OfType<IFilterDescriptor>().ToList() ?? new List<IFilterDescriptor>()) { Source = this });
        }

        private void OnSortDescriptorsChanged()
        {
            Refresh();
            Sorted?.Invoke(this, new GridViewSortedEventArgs());
        }

        private void BuildColumns()
        {
            if (_host == null)
            {
                return;
            }

            _updatingHost = true;
            _host.Columns.Clear();
            _host.AutoGenerateColumns = Columns.Count == 0 && AutoGenerateColumns;
            foreach (var column in Columns.OrderBy(c => c.DisplayIndex < 0 ? Columns.IndexOf(c) : c.DisplayIndex))
            {
                column.ShownColumn = null;
                if (!column.IsVisible)
                {
                    continue;
                }

                var content = column.CreateCellContent();
                var shown = new DataGridTemplateColumn
                {
                    Header = column.Header,
                    Width = column.Width.Length,
                    CellTemplate = column.CellTemplate ?? (content != null ? new DataTemplate { VisualTree = content } : null)
                };
                column.ShownColumn = shown;
                _host.Columns.Add(shown);
            }

            _updatingHost = false;
        }

        private void OnHostColumnReordered(object sender, DataGridColumnEventArgs e)
        {
            _updatingHost = true;
            foreach (var column in Columns.Where(c => c.ShownColumn != null))
            {
                column.DisplayIndex = column.ShownColumn.DisplayIndex;
            }

            _updatingHost = false;
            var moved = Columns.FirstOrDefault(c => c.ShownColumn == e.Column);
            if (moved != null)
            {
                ColumnReordered?.Invoke(this, new GridViewColumnEventArgs(moved));
            }
        }

        private void OnHostSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selector inside a row (a ComboBox cell) bubbles its SelectionChanged here too.
            if (_updatingHost || e.OriginalSource != _host)
            {
                return;
            }

            _updatingHost = true;
            foreach (var item in e.RemovedItems)
            {
                SelectedItems.Remove(item);
            }

            foreach (var item in e.AddedItems)
            {
                SelectedItems.Add(item);
            }

            _updatingHost = false;
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_updatingHost || _host == null)
            {
                return;
            }

            _updatingHost = true;
            _host.SelectedItems.Clear();
            foreach (var item in SelectedItems)
            {
                _host.SelectedItems.Add(item);
            }

            _updatingHost = false;
        }

        private static string Quote(string value, string separator)
        {
            value = value ?? string.Empty;
            return value.Contains(separator) || value.Contains("\"") || value.Contains("\n")
                ? "\"" + value.Replace("\"", "\"\"") + "\""
                : value;
        }

        private sealed class DeferHelper : IDisposable
        {
            private GridViewDataControl _owner;

            public DeferHelper(GridViewDataControl owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                if (_owner != null)
                {
                    _owner._deferLevel--;
                    _owner.Refresh();
                    _owner = null;
                }
            }
        }

        private sealed class HeadersVisibilityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return value is true ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return Binding.DoNothing;
            }
        }
    }
}
