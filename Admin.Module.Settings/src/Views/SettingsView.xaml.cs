using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            // Named controls from SettingsView.xaml stay null until this call runs.
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox can't be bound: the proxy password is handed to the settings as it changes.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is PresentationModels.SettingsViewModel model && model.Settings != null)
                model.Settings.ClientSettings.ProxySettings.Password = ((PasswordBox)sender).Password;
        }
    }
}
