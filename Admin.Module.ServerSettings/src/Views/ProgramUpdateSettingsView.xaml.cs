/*
 * Code-behind of the program update settings view; its only work is building the XAML layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for ProgramUpdateSettingsView.xaml
    /// </summary>
    public partial class ProgramUpdateSettingsView : UserControl
    {
        public ProgramUpdateSettingsView()
        {
            InitializeComponent();
        }
    }
}
