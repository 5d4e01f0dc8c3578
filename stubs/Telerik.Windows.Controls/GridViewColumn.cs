// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.ComponentModel;
using System.Windows;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A column of a RadGridView. Its filter, once active, is one of the grid's FilterDescriptors.
    /// </summary>
    public class GridViewColumn : FrameworkContentElement, INotifyPropertyChanged
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(GridViewColumn), new PropertyMetadata(null, OnColumnPropertyChanged));

        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(
            nameof(IsVisible), typeof(bool), typeof(GridViewColumn), new PropertyMetadata(true, OnColumnPropertyChanged));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            nameof(Width), typeof(GridViewLength), typeof(GridViewColumn),
            new PropertyMetadata(GridViewLength.Auto, OnColumnPropertyChanged));

        public static readonly DependencyProperty DisplayIndexProperty = DependencyProperty.Register(
            nameof(DisplayIndex), typeof(int), typeof(GridViewColumn), new PropertyMetadata(-1, OnColumnPropertyChanged));

        public static readonly DependencyProperty UniqueNameProperty = DependencyProperty.Register(
            nameof(UniqueName), typeof(string), typeof(GridViewColumn), new PropertyMetadata(null));

        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(
            nameof(CellTemplate), typeof(DataTemplate), typeof(GridViewColumn), new PropertyMetadata(null, OnColumnPropertyChanged));

        public GridViewColumn()
        {
            ColumnFilterDescriptor = new ColumnFilterDescriptor(this);
            ColumnFilterDescriptor.PropertyChanged += (s, e) => DataControl?.OnColumnFilterChanged(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public GridViewLength Width
        {
            get => (GridViewLength)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        /// <summary>
        /// The width the column takes on screen; 0 while it is not shown.
        /// </summary>
        public double ActualWidth => ShownColumn?.ActualWidth ?? 0d;

        public int DisplayIndex
        {
            get => (int)GetValue(DisplayIndexProperty);
            set => SetValue(DisplayIndexProperty, value);
        }

        public string UniqueName
        {
            get => (string)GetValue(UniqueNameProperty);
            set => SetValue(UniqueNameProperty, value);
        }

        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        public ColumnFilterDescriptor ColumnFilterDescriptor { get; }

        public AggregateFunctionCollection AggregateFunctions { get; } = new AggregateFunctionCollection();

        /// <summary>
        /// The grid that holds the column.
        /// </summary>
        internal GridViewDataControl DataControl { get; set; }

        /// <summary>
        /// The column of the inner DataGrid that shows this column.
        /// </summary>
        internal System.Windows.Controls.DataGridColumn ShownColumn { get; set; }

        public void ClearFilters()
        {
            ColumnFilterDescriptor.Clear();
        }

        /// <summary>
        /// The cell content for an item when no CellTemplate is set; a plain column shows none.
        /// </summary>
        internal virtual FrameworkElementFactory CreateCellContent()
        {
            return null;
        }

        private static void OnColumnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = (GridViewColumn)d;
            column.PropertyChanged?.Invoke(column, new PropertyChangedEventArgs(e.Property.Name));
            column.DataControl?.OnColumnChanged(column, e.Property);
        }
    }
}
