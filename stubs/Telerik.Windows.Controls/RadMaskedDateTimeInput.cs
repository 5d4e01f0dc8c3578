// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A date and time input; SelectionOnFocus says where the caret goes when it takes focus.
    /// </summary>
    public class RadMaskedDateTimeInput : TextBox
    {
        public SelectionOnFocus SelectionOnFocus { get; set; }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            switch (SelectionOnFocus)
            {
                case SelectionOnFocus.SelectAll:
                    SelectAll();
                    break;
                case SelectionOnFocus.CaretToBeginning:
                    CaretIndex = 0;
                    break;
                case SelectionOnFocus.CaretToEnd:
                    CaretIndex = Text.Length;
                    break;
            }
        }
    }
}
