/*
 * Code-behind of the backup settings view; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for BackupSettingsView.xaml
    /// </summary>
    public partial class BackupSettingsView : UserControl
    {
        public BackupSettingsView()
        {
            InitializeComponent();
        }
    }
}
