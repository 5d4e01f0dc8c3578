/*
 * Code-behind for the common settings module view, which only runs InitializeComponent to load its
 * XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for CommonSettingsModuleView.xaml
    /// </summary>
    public partial class CommonSettingsModuleView : UserControl
    {
        public CommonSettingsModuleView()
        {
            InitializeComponent();
        }
    }
}
