using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for InstallClientDialog.xaml
    /// </summary>
    public partial class InstallClientDialog : UserControl
    {
        public InstallClientDialog()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            this.InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox can't be bound: its text is handed to the view model as it changes.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.InstallClientDialogViewModel model)
                model.RootPW = ((PasswordBox)sender).Password;
        }
    }
}
