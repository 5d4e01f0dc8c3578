using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The Active Directory group bound to a client group and the account that installs its
    /// clients; a password box cannot be bound, so its text is handed to the view model.
    /// </summary>
    public partial class SelectAdDialog : UserControl
    {
        public SelectAdDialog()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is SelectAdDialogViewModel viewModel)
            {
                viewModel.LogonPassword = password.Password;
            }
        }
    }
}
