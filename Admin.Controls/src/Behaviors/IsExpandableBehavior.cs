/*
 * Lets a RadGridView row's IsExpandable come from a property of that row's data item, and runs a
 * command when a collapsed row starts to expand. Rows are wired up as they load and unwired as
 * they unload: each loaded row gets a binding for IsExpandable and an IsExpandedChanging handler,
 * and both are removed on unload. The command is only invoked while a row is still collapsed,
 * before the expansion takes effect.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    using System.Windows.Data;

    public class IsExpandableBehavior : Behavior<RadGridView>
    {
        /// <summary>
        /// Holds the path on the row's data item, such as a bool property, that the row's
        /// IsExpandable is bound to.
        /// </summary>
        public static readonly DependencyProperty IsExpandableSourcePropertyNameProperty = DependencyProperty.Register(
            "IsExpandableSourcePropertyName",
            typeof(string),
            typeof(IsExpandableBehavior),
            new PropertyMetadata(null));

        /// <summary>
        /// Invoked with the row's data item when a collapsed row begins to expand; when it is null,
        /// expanding runs nothing.
        /// </summary>
        public static readonly DependencyProperty ExpandCommandProperty = DependencyProperty.Register(
            "ExpandCommand",
            typeof(ICommand),
            typeof(IsExpandableBehavior),
            new PropertyMetadata(null));

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.RowLoaded += OnRowLoaded;
            AssociatedObject.RowUnloaded += OnRowUnloaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.RowLoaded -= OnRowLoaded;
            AssociatedObject.RowUnloaded -= OnRowUnloaded;
        }

        public string IsExpandableSourcePropertyName
        {
            get => (string)GetValue(IsExpandableSourcePropertyNameProperty);
            set => SetValue(IsExpandableSourcePropertyNameProperty, value);
        }

        public ICommand ExpandCommand
        {
            get => (ICommand)GetValue(ExpandCommandProperty);
            set => SetValue(ExpandCommandProperty, value);
        }

        private void OnRowLoaded(object sender, RowLoadedEventArgs e)
        {
            if (e.Row is GridViewRow row)
            {
                // The path is read at the moment each row loads, so changing
                // IsExpandableSourcePropertyName later affects only rows loaded after the change.
                row.SetBinding(GridViewRow.IsExpandableProperty, new Binding(this.IsExpandableSourcePropertyName));
                row.IsExpandedChanging += this.row_IsExpandedChanging;
            }
        }

        private void row_IsExpandedChanging(object sender, CancelRoutedEventArgs e)
        {
            if (sender is GridViewRow row
                && this.ExpandCommand != null
                && !row.IsExpanded)
            {
                // The command receives the row's data item, not the row. The row raises this
                // before the change, so it runs when a collapsed row is being expanded.
                this.ExpandCommand.Execute(row.DataContext);
            }
        }

        /// <summary>
        /// Undoes both steps of OnRowLoaded, so an unloaded row keeps neither the binding nor a
        /// handler that points back to this behavior.
        /// </summary>
        private void OnRowUnloaded(object sender, RowUnloadedEventArgs e)
        {
            if (e.Row is GridViewRow row
                && GridViewRow.IsExpandableProperty != null)
            {
                BindingOperations.ClearBinding(row, GridViewRow.IsExpandableProperty);
                row.IsExpandedChanging -= this.row_IsExpandedChanging;
            }
        }
    }
}
