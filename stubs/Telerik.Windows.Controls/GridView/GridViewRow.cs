// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// A row of a RadGridView: its cells, which are GridViewCells, above its details. Expanding it
    /// shows the grid's row details; IsExpandedChanging comes first and can cancel the change.
    /// </summary>
    public class GridViewRow : DataGridRow
    {
        private static readonly ControlTemplate ShownTemplate = CreateTemplate();

        public GridViewRow()
        {
            // Set on the row itself, so the theme's DataGridRow template does not replace it.
            Template = ShownTemplate;
        }

        public static readonly DependencyProperty IsExpandableProperty = DependencyProperty.Register(
            nameof(IsExpandable), typeof(bool), typeof(GridViewRow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded), typeof(bool), typeof(GridViewRow), new PropertyMetadata(false, OnIsExpandedChanged, CoerceIsExpanded));

        /// <summary>
        /// IsCurrent is only a stored flag here: it starts false and changes only when something
        /// sets it. In Telerik, the grid keeps a row's IsCurrent in step with the grid's current
        /// item.
        /// </summary>
        public static readonly DependencyProperty IsCurrentProperty = DependencyProperty.Register(
            nameof(IsCurrent), typeof(bool), typeof(GridViewRow), new PropertyMetadata(false));

        public static readonly RoutedEvent IsExpandedChangingEvent = EventManager.RegisterRoutedEvent(
            nameof(IsExpandedChanging), RoutingStrategy.Bubble, typeof(EventHandler<CancelRoutedEventArgs>), typeof(GridViewRow));

        public event EventHandler<CancelRoutedEventArgs> IsExpandedChanging
        {
            add => AddHandler(IsExpandedChangingEvent, value);
            remove => RemoveHandler(IsExpandedChangingEvent, value);
        }

        public bool IsExpandable
        {
            get => (bool)GetValue(IsExpandableProperty);
            set => SetValue(IsExpandableProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public bool IsCurrent
        {
            get => (bool)GetValue(IsCurrentProperty);
            set => SetValue(IsCurrentProperty, value);
        }

        /// <summary>
        /// The GridViewCells in the row, in their order on screen.
        /// </summary>
        public IList<GridViewCell> Cells => this.ChildrenOfType<GridViewCell>().ToList();

        private static ControlTemplate CreateTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            var details = new FrameworkElementFactory(typeof(DataGridDetailsPresenter));
            details.SetValue(VisibilityProperty, new TemplateBindingExtension(DetailsVisibilityProperty));
            panel.AppendChild(new FrameworkElementFactory(typeof(GridViewCellsPresenter)));
            panel.AppendChild(details);
            return new ControlTemplate(typeof(GridViewRow)) { VisualTree = panel };
        }

        private static object CoerceIsExpanded(DependencyObject d, object value)
        {
            var row = (GridViewRow)d;
            if ((bool)value == row.IsExpanded)
            {
                return value;
            }

            var args = new CancelRoutedEventArgs(IsExpandedChangingEvent, row);
            row.RaiseEvent(args);
            return args.Cancel ? row.IsExpanded : value;
        }

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var row = (GridViewRow)d;
            row.DetailsVisibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
            (ItemsControl.ItemsControlFromItemContainer(row)?.TemplatedParent as GridViewDataControl)?.OnRowIsExpandedChanged(row);
        }
    }
}
