// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The modifier keys pressed now.
    /// </summary>
    public static class KeyboardModifiers
    {
        public static bool IsControlDown => (Keyboard.Modifiers & ModifierKeys.Control) != 0;

        public static bool IsShiftDown => (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
    }
}
