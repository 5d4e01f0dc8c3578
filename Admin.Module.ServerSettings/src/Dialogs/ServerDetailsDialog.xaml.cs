/*
 * Code-behind for the server details dialog; its constructor just builds the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs
{
    /// <summary>
    /// Interaction logic for ServerDetailsDialog.xaml
    /// </summary>
    public partial class ServerDetailsDialog : UserControl
    {
        public ServerDetailsDialog()
        {
            InitializeComponent();
        }
    }
}
