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
    }
}
