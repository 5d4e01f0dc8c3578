/*
 * Makes a space key press in the grid apply one check state to every selected row. The focused
 * element's row supplies its first CheckBox, and the opposite of that box's current value becomes
 * the target. Every CheckBox in every selected row is then set to that target.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;

    /// <summary>
    /// Sets the check boxes of all selected rows to the toggled state of the focused row's check box after it was checked/unchecked using 'space' key.
    /// </summary>
    public class CheckBoxSpacekeyCheckBehavior : Behavior<RadGridView>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.KeyUp += AssociatedObject_KeyUp;
        }

        private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space && sender is RadGridView)
            {
                // The row and grid are found from the keyboard-focused element, not from the
                // sender, so the grid used below is the one that contains that element.
                if (Keyboard.FocusedElement is UIElement uiElement)
                {
                    var row = uiElement.ParentOfType<GridViewRow>();
                    var rgv = uiElement.ParentOfType<RadGridView>();

                    if (row != null)
                    {
                        var cb = row.ChildrenOfType<CheckBox>()?.FirstOrDefault();

                        if (cb != null)
                        {
                            // A null (indeterminate) IsChecked counts as false, so false or null
                            // gives true and true gives false.
                            var cbIsChecked = !cb.IsChecked.GetValueOrDefault();

                            // Only GridViewRow elements present in the grid's visual tree are
                            // reached. Every CheckBox inside each selected row is set, not just
                            // the first one.
                            foreach (var cbox in rgv
                                .ChildrenOfType<GridViewRow>()
                                .Where(r => r.IsSelected)
                                .SelectMany(r => r.ChildrenOfType<CheckBox>()))
                            {
                                cbox.IsChecked = cbIsChecked;
                            }
                        }
                    }
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.KeyUp -= AssociatedObject_KeyUp;
        }
    }
}
