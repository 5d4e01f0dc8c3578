/*
 * Holds the state of a drag-and-drop in progress as a view model: the item being dragged, the item
 * under the pointer, the drop position relative to that item and a drop index. Change
 * notifications let bound drop indicators update.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    using Telerik.Windows.Controls;

    public class DropIndicationDetails : ViewModel
    {
        #region Field(s)

        private object currentDraggedItem;
        private DropPosition currentDropPosition;
        private object currentDraggedOverItem;

        #endregion

        #region Propert(y/ies)

        public object CurrentDraggedOverItem
        {
            get { return this.currentDraggedOverItem; }
            set
            {
                // These objects are compared by reference, so assigning an equal but distinct
                // instance, or a newly boxed value, still raises a notification.
                if (this.currentDraggedOverItem != value)
                {
                    this.currentDraggedOverItem = value;
                    this.NotifyPropertyChanged(nameof(CurrentDraggedOverItem));
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, DropIndex raises no change notification, so bindings to it
        /// do not refresh when it is set.
        /// </summary>
        public int DropIndex { get; set; }
        public DropPosition CurrentDropPosition
        {
            get
            {
                return this.currentDropPosition;
            }

            set
            {
                // DropPosition is an enum, so this compares values, and setting the same position
                // again raises nothing.
                if (this.currentDropPosition != value)
                {
                    this.currentDropPosition = value;
                    NotifyPropertyChanged(nameof(CurrentDropPosition));
                }
            }
        }

        public object CurrentDraggedItem
        {
            get
            {
                return this.currentDraggedItem;
            }

            set
            {
                if (this.currentDraggedItem != value)
                {
                    this.currentDraggedItem = value;
                    NotifyPropertyChanged(nameof(CurrentDraggedItem));
                }
            }
        }

        #endregion
    }
}
