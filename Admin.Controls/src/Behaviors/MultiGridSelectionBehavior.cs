/*
 * Mirrors row selections into a bound SelectedItems list, gathering items selected in the
 * associated RadGridView and in any grid named as the event's OriginalSource. A plain click, with
 * no Ctrl or Shift and no drag in progress, starts over: the list and the selection of every grid
 * recorded since the last reset are cleared. After that, the originating grid is recorded and each
 * newly added item is appended to both the bound list and the associated grid's selection. The
 * mouse handlers mark a left-button press followed by movement as a drag, so a drag selection
 * extends the list instead of resetting it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    public class MultiGridSelectionBehavior : Behavior<RadGridView>
    {
        /// <summary>
        /// True between a left-button press and its release on the grid.
        /// </summary>
        private bool _isMouseDown;

        /// <summary>
        /// Becomes true on any mouse move while the button is down, and is cleared only on button
        /// release.
        /// </summary>
        private bool _isDragging;

        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems",
            typeof(IList),
            typeof(MultiGridSelectionBehavior),
            null);

        public IList SelectedItems
        {
            get => (IList)this.GetValue(SelectedItemsProperty);
            set => this.SetValue(SelectedItemsProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectionChanged += OnSelectionChanged;
            this.AssociatedObject.PreviewMouseLeftButtonDown += this.AssociatedObject_MouseDown;
            this.AssociatedObject.PreviewMouseLeftButtonUp += this.AssociatedObject_MouseUp;
            this.AssociatedObject.PreviewMouseMove += this.AssociatedObject_MouseMove;
        }

        private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._isMouseDown)
            {
                this._isDragging = true;
            }
        }

        private void AssociatedObject_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this._isMouseDown = false;
            this._isDragging = false;
        }

        private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this._isMouseDown = true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.SelectionChanged -= OnSelectionChanged;
            this.AssociatedObject.PreviewMouseLeftButtonDown -= this.AssociatedObject_MouseDown;
            this.AssociatedObject.PreviewMouseLeftButtonUp -= this.AssociatedObject_MouseUp;
            this.AssociatedObject.PreviewMouseMove -= this.AssociatedObject_MouseMove;
        }

        /// <summary>
        /// The grids whose selections fed the list since the last reset, so that a reset can clear
        /// each of them.
        /// </summary>
        private HashSet<RadGridView> _gridViews = new HashSet<RadGridView>();

        /// <summary>
        /// Guards against re-entry while this handler is itself changing a grid's selection.
        /// </summary>
        private bool changingSelection;

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (e is SelectionChangeEventArgs args
                && !this.changingSelection)
            {
                this.changingSelection = true;

                // Ctrl, Shift or an active drag means the user is extending the selection, so
                // nothing is cleared.
                if (!KeyboardModifiers.IsControlDown
                    && !KeyboardModifiers.IsShiftDown
                    && !this._isDragging)
                {
                    // SelectedItems must be bound to a list before any selection change happens.
                    this.SelectedItems.Clear();
                    foreach (RadGridView item in this._gridViews)
                    {
                        item.SelectedItems.Clear();
                    }
                    this._gridViews.Clear();
                }
                if (e.OriginalSource is RadGridView view)
                {
                    this._gridViews.Add(e.OriginalSource as RadGridView);
                }
                // Items already in a list are skipped, so repeated events add no duplicates.
                foreach (var item in args.AddedItems)
                {
                    if (!this.SelectedItems.Contains(item))
                    {
                        this.SelectedItems.Add(item);
                    }

                    // If adding to the grid's selection raises SelectionChanged again, the flag
                    // set above makes that nested call do nothing.
                    if (!((RadGridView) this.AssociatedObject).SelectedItems.Contains(item))
                    {
                        ((RadGridView) this.AssociatedObject).SelectedItems.Add(item);
                    }
                }
                this.changingSelection = false;
            }
        }
    }
}
