/*
 * Code-behind for the login view, exported non-shared so each import gets its own control. It
 * moves focus to named input fields when asked, copies password box contents into LoginViewModel
 * because a PasswordBox cannot be bound, and closes a split button's drop-down after one of its
 * menu items is clicked.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using ListBox = System.Windows.Controls.ListBox;
using ListBoxItem = System.Windows.Controls.ListBoxItem;

namespace Dalnolio.AntiVirus.Business.Admin.Application.Views
{
    /// <summary>
    ///     Interaction logic for LoginView.xaml
    /// </summary>
    [Export(typeof (ILoginView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LoginView: UserControl, ILoginView
    {
        public LoginView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The interface's DataContext maps straight onto the control's own, so setting it through
        /// ILoginView changes the binding source of the whole view.
        /// </summary>
        object ILoginView.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Sets logical focus within this control's focus scope; names not listed here are ignored
        /// without error.
        /// </summary>
        public void SetFocus(string name)
        {
            switch (name)
            {
                case "MasterKey":
                    FocusManager.SetFocusedElement(this, _masterKey);
                    break;
                case "MasterAccount":
                    FocusManager.SetFocusedElement(this, _masterAccount);
                    break;
                case "LoginServer":
                    FocusManager.SetFocusedElement(this, _server);
                    break;
                case "LoginUsername":
                    FocusManager.SetFocusedElement(this, _username);
                    break;
                case "LoginPassword":
                    FocusManager.SetFocusedElement(this, _pass);
                    break;
            }
        }

        /// <summary>
        /// A PasswordBox can't be bound: its text is handed to the view model as it changes.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.LoginViewModel model)
                model.LoginPassword = ((PasswordBox)sender).Password;
        }

        /// <summary>
        /// Same pattern as the password box: the text reaches the view model only when the
        /// DataContext is a LoginViewModel and is dropped otherwise.
        /// </summary>
        private void OnPasswordConfirmChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.LoginViewModel model)
                model.LoginPasswordConfirm = ((PasswordBox)sender).Password;
        }

        /// <summary>
        /// Walks up from the clicked menu item to its enclosing split button and closes the
        /// drop-down; items outside a split button do nothing.
        /// </summary>
        private void MenuItem_Click(object sender, RadRoutedEventArgs e)
        {
            var button = (e.Source as RadMenuItem)?.ParentOfType<RadSplitButton>();
            if(button != null)
            {
                button.IsOpen = false;
            }
        }
    }

}
