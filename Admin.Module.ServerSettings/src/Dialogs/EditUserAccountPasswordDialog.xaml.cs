using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs
{
    /// <summary>
    /// Interaction logic for EditUserAccountPasswordDialog.xaml
    /// </summary>
    public partial class EditUserAccountPasswordDialog : UserControl
    {
        public EditUserAccountPasswordDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox does not bind, so both passwords are handed to the view model here.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is EditUserAccountPasswordDialogViewModel model)
            {
                model.Password1 = pbxPassword1.Password;
                model.Password2 = pbxPassword2.Password;
            }
        }
    }
}
