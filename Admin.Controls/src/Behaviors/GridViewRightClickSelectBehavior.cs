/*
 * Selects the data row under the mouse when the attached RadContextMenu opens over a RadGridView,
 * so the menu's commands act on the row that was right-clicked. A multi-row selection that already
 * contains the clicked row is kept. Otherwise the selection is replaced by that row, and the
 * menu's commands are told to re-evaluate CanExecute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using System.Windows.Interactivity;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    public class GridViewRightClickSelectBehavior : Behavior<RadContextMenu>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Opening is handled rather than Opened, so selection and command states are updated
            // before the menu appears.
            AssociatedObject.Opening += AssociatedObject_Opened;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Opening -= AssociatedObject_Opened;
        }

        private void AssociatedObject_Opened(object sender, RadRoutedEventArgs e)
        {
            // Elements are looked up from the click that opened the menu; a click outside any grid
            // leaves the selection untouched.
            var grid = AssociatedObject.GetClickedElement<RadGridView>();

            if (grid != null)
            {
                var groupRow = AssociatedObject.GetClickedElement<GridViewGroupRow>();
                var row = AssociatedObject.GetClickedElement<GridViewRow>();

                // A click on a group header rather than a data row clears the selection without
                // selecting anything.
                if (row == null && groupRow != null)
                {
                    grid.SelectedItems.Clear();
                    return;
                }

                if (row == null)
                {
                    return;
                }

                //keep selection for multiple detection
                if (grid.SelectedItems.Count < 2 || !grid.SelectedItems.Contains(row.DataContext))
                {
                    // Example: with rows A and B selected, right-clicking B keeps both selected,
                    // while right-clicking C leaves only C selected and current.
                    grid.SelectedItems.Clear();

                    if (row != null)
                    {
                        row.IsCurrent = true;
                        row.IsSelected = true;

                        // Commands are re-queried only when the selection was replaced here,
                        // covering both MenuItemModel items bound through ItemsSource and
                        // RadMenuItem items declared directly.
                        if (AssociatedObject.ItemsSource != null)
                        {
                            foreach (var item in (AssociatedObject.ItemsSource as IEnumerable<MenuItemModel>))
                            {
                                item.Command.RaiseCanExecuteChanged();
                            }
                        }

                        if (AssociatedObject.Items != null)
                        {
                            foreach (var item in AssociatedObject.Items)
                            {
                                if (item is RadMenuItem)
                                {
                                    (item as RadMenuItem).Command.RaiseCanExecuteChanged();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
