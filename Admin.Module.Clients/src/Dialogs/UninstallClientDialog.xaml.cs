using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs
{
    /// <summary>
    /// Asks whether the backup archives are deleted with the clients.
    /// </summary>
    public partial class UninstallClientDialog : UserControl
    {
        public UninstallClientDialog()
        {
            InitializeComponent();
        }
    }
}
