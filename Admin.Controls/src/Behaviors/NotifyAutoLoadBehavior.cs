/*
 * Reports to a command whether the grid has any filtering, grouping or sorting in effect. Each
 * change to any of the three descriptor collections passes true to CanExecute and Execute when at
 * least one collection is non-empty, and false otherwise. For example, removing the only sort
 * descriptor from a grid with no filters or groups passes false.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Collections.Specialized;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    public class NotifyAutoLoadBehavior : Behavior<RadGridView>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command),
            typeof(ICommand),
            typeof(NotifyAutoLoadBehavior),
            new PropertyMetadata(null));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.FilterDescriptors.CollectionChanged += this.CheckAutoLoad;
            this.AssociatedObject.GroupDescriptors.CollectionChanged += this.CheckAutoLoad;
            this.AssociatedObject.SortDescriptors.CollectionChanged += this.CheckAutoLoad;
        }

        /// <summary>
        /// The same value is computed twice, once for CanExecute and once for Execute; nothing in
        /// between changes the collections, so both calls get the same bool.
        /// </summary>
        private void CheckAutoLoad(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.Command != null)
            {
                if (this.Command.CanExecute(
                        this.AssociatedObject.FilterDescriptors.Any() ||
                        this.AssociatedObject.GroupDescriptors.Any() ||
                        this.AssociatedObject.SortDescriptors.Any()))
                {
                    this.Command.Execute(
                        this.AssociatedObject.FilterDescriptors.Any() ||
                        this.AssociatedObject.GroupDescriptors.Any() ||
                        this.AssociatedObject.SortDescriptors.Any());
                }
            }
        }

        /// <summary>
        /// Unhooks the same three collections that OnAttached hooked.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.FilterDescriptors.CollectionChanged -= this.CheckAutoLoad;
            this.AssociatedObject.GroupDescriptors.CollectionChanged -= this.CheckAutoLoad;
            this.AssociatedObject.SortDescriptors.CollectionChanged -= this.CheckAutoLoad;
        }
    }
}
