using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs
{
    /// <summary>
    /// Interaction logic for GetBackupPasswordDialog.xaml
    /// </summary>
    public partial class GetBackupPasswordDialog : UserControl
    {
        public GetBackupPasswordDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox does not bind, so the typed password is handed to the view model here.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is GetBackupPasswordDialogViewModel model)
                model.Password = pbxPassword.Password;
        }
    }
}
