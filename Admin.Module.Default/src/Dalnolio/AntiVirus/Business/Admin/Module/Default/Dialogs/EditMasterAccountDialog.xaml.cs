using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The master account's name and password; a password box cannot be bound, so its text is
    /// handed to the view model on every change.
    /// </summary>
    public partial class EditMasterAccountDialog : UserControl
    {
        public EditMasterAccountDialog()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is EditMasterAccountDialogViewModel viewModel)
            {
                viewModel.Password = password.Password;
                viewModel.PasswordConfirm = passwordConfirm.Password;
            }
        }
    }
}
