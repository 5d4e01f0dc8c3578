namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;

    public partial class UpdateServerSettingsView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and creates the pbxPassword2 and pbxXdrPassword
        /// fields.
        /// </summary>
        public UpdateServerSettingsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox can't be bound: its text is handed to the view model's settings as it
        /// changes.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is UpdateServerSettingsViewModel model)
                model.Settings.Password = pbxPassword2.Password;
        }

        private void OnXdrPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is UpdateServerSettingsViewModel model)
                model.Settings.XdrPassword = pbxXdrPassword.Password;
        }
    }
}
