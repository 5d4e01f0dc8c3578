/*
 * Code-behind that builds the clean-up settings view from its XAML and contains no further logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for CleanUpSettingsView.xaml
    /// </summary>
    public partial class CleanUpSettingsView : UserControl
    {
        public CleanUpSettingsView()
        {
            InitializeComponent();
        }
    }
}
