/*
 * A list box that moves the selection in a cycle with the arrow keys. This happens only when focus
 * is on an item and the list holds at least two items.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public sealed class ModuleListBox : ListBox
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (!(e.OriginalSource is ListBoxItem) || Items.Count <= 1) return;

            object nextItem = null;
            switch (e.Key)
            {
                case Key.Left:
                case Key.Up:
                    // Wraps from the first item, or from no selection (-1), to the last. With 3
                    // items, index 0 goes to 2.
                    nextItem = Items[SelectedIndex <= 0 ? Items.Count - 1 : SelectedIndex - 1];
                    break;
                case Key.Right:
                case Key.Down:
                    // Wraps from the last item to the first. With no selection, -1 goes to 0.
                    nextItem = Items[SelectedIndex == Items.Count - 1 ? 0 : SelectedIndex + 1];
                    break;
            }

            e.Handled = true;
            if (nextItem != null)
                SelectedItem = nextItem;
        }
    }
}
