/*
 * Scrolls a RadGridView vertically while something is dragged near its top or bottom edge. Setting
 * the attached IsEnabled property finds or creates one behavior per grid in a static dictionary
 * and subscribes to the grid's Loaded and Unloaded events. Loaded registers the instance and adds
 * a DragOver handler to the grid's first GridViewScrollViewer; Unloaded removes both, and
 * disabling also drops the Loaded and Unloaded subscriptions. The DragOver handler turns the
 * pointer's depth into a 40-pixel edge band into a scroll step of up to 20 pixels.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    using System.Windows;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.DragDrop;

    public class GridViewAutoScrollBehavior
    {
        #region Field(s)

        private RadGridView associatedObject;
        /// <summary>
        /// Holds one instance per grid, created on first use and reused on every later IsEnabled
        /// change for that grid while it is loaded.
        /// </summary>
        private static Dictionary<RadGridView, GridViewAutoScrollBehavior> instances = new Dictionary<RadGridView, GridViewAutoScrollBehavior>();
        /// <summary>
        /// No default is given, so the bool default of false applies. Each change is routed to
        /// SetIsEnabled through OnIsEnabledPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(GridViewAutoScrollBehavior), new PropertyMetadata(OnIsEnabledPropertyChanged));

        #endregion

        #region Propert(y/ies)

        public RadGridView AssociatedObject
        {
            get
            {
                return this.associatedObject;
            }

            set
            {
                this.associatedObject = value;
            }
        }

        #endregion

        #region Method(s)

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            var behavior = GetAttachedBehavior(obj as RadGridView);
            behavior.AssociatedObject = obj as RadGridView;

            if (value)
            {
                behavior.Initialize();
            }
            else
            {
                behavior.CleanUp();
            }

            // When this runs from the change callback the value is already set, so this SetValue
            // changes nothing and raises no second callback.
            obj.SetValue(IsEnabledProperty, value);
        }

        private void CleanUp()
        {
            this.UnsubscribeFromDragDropEvents();
            this.associatedObject.Loaded -= AssociatedObject_Loaded;
            this.associatedObject.Unloaded -= AssociatedObject_Unloaded;
            instances.Remove(this.associatedObject);
        }

        private void Initialize()
        {
            // The drag handler is attached only in Loaded, when the template's scroll viewer can
            // be found. A grid enabled after it has loaded gets the handler on its next Loaded.
            this.associatedObject.Loaded += AssociatedObject_Loaded;
            this.associatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            this.UnsubscribeFromDragDropEvents();
            instances.Remove(this.associatedObject);
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded re-adds the entry that Unloaded removed, so a grid that is unloaded and
            // loaded again reuses this same instance.
            instances[this.associatedObject] = this;
            this.SubscribeToDragDropEvents();
        }

        private void UnsubscribeFromDragDropEvents()
        {
            // If the template has no GridViewScrollViewer yet, nothing is removed or added and no
            // error occurs; the same holds when subscribing.
            var gridViewScrollViewer = this.associatedObject.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault();

            if (gridViewScrollViewer != null)
            {
                DragDropManager.RemoveDragOverHandler(gridViewScrollViewer, this.OnGridViewDragOver);
            }
        }

        private void SubscribeToDragDropEvents()
        {
            var gridViewScrollViewer = this.associatedObject.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault();

            if (gridViewScrollViewer != null)
            {
                DragDropManager.AddDragOverHandler(gridViewScrollViewer, this.OnGridViewDragOver);
            }
        }

        private static GridViewAutoScrollBehavior GetAttachedBehavior(RadGridView gridview)
        {
            if (!instances.ContainsKey(gridview))
            {
                instances[gridview] = new GridViewAutoScrollBehavior();
                instances[gridview].AssociatedObject = gridview;
            }

            return instances[gridview];
        }

        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        private void OnGridViewDragOver(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {
            var scrollViewer = sender as GridViewScrollViewer;

            if (scrollViewer != null)
            {
                var position = e.GetPosition(scrollViewer);

                // Top band: a Y strictly between 0 and 40 scrolls up by 20 × (40 − Y) / 40. So Y =
                // 10 scrolls up 15 pixels, and a Y near 40 barely moves.
                if ((position.Y > 0) &&
                    (position.Y < 40))
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - (20.0 * ((40.0 - position.Y) / 40.0)));
                }

                // The bottom band mirrors the top one, using the distance to the bottom edge. With
                // ActualHeight 400, Y = 390 is 10 pixels from the edge and scrolls down 15 pixels.
                // Each DragOver event applies one step, so scrolling continues while the pointer
                // stays in a band.
                if ((position.Y > (scrollViewer.ActualHeight - 40.0)) &&
                    (position.Y < scrollViewer.ActualHeight))
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + (20.0 * ((40.0 - (scrollViewer.ActualHeight - position.Y)) / 40.0)));
                }
            }
        }

        #endregion
    }
}
