/*
 * Code-behind of the sync settings view; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for SyncSettingsView.xaml
    /// </summary>
    public partial class SyncSettingsView : UserControl
    {
        public SyncSettingsView()
        {
            InitializeComponent();
        }
    }
}
