// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A combo box whose key handling a subclass can take over through HandleKeyDown.
    /// </summary>
    public class RadComboBox : ComboBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (HandleKeyDown(e.Key, KeyInterop.VirtualKeyFromKey(e.Key)))
            {
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Returns true when the key has been handled; the default leaves every key to the combo box.
        /// </summary>
        protected virtual bool HandleKeyDown(Key systemKey, int platformKeyCode)
        {
            return false;
        }
    }
}
