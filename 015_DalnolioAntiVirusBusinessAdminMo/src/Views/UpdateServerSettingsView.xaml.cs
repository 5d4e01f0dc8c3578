namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    using System.Windows;
    using System.Windows.Controls;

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
    }
}
