using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The server, authentication and account of a connection; a password box cannot be bound,
    /// so its text is handed to the view model on every change.
    /// </summary>
    public partial class NewLoginDialog : UserControl
    {
        public NewLoginDialog()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is NewLoginDialogViewModel viewModel)
            {
                viewModel.Password = password.Password;
            }
        }
    }
}
