using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The connectivity of each endpoint of the connected servers, grouped by server.
    /// </summary>
    public partial class ConnectivityDialog : UserControl
    {
        public ConnectivityDialog()
        {
            InitializeComponent();
        }
    }
}
