using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// One login page per server; a password box cannot be bound, so its text is handed to the
    /// page shown.
    /// </summary>
    public partial class ServerSetupAgentDialog : UserControl
    {
        public ServerSetupAgentDialog()
        {
            InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ServerSetupAgentDialogViewModel viewModel)
            {
                viewModel.SelectedContent.Password = password.Password;
            }
        }
    }
}
