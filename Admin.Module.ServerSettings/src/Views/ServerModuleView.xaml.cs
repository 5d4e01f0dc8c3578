/*
 * Code-behind that builds the server module view from XAML and adds no logic of its own.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for ServerModuleView.xaml
    /// </summary>
    public partial class ServerModuleView : UserControl
    {
        public ServerModuleView()
        {
            InitializeComponent();
        }
    }
}
