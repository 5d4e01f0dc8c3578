using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs
{
    /// <summary>
    /// Chooses the hardware inventory columns that are printed.
    /// </summary>
    public partial class PrintClientsHardwareDialog : UserControl
    {
        public PrintClientsHardwareDialog()
        {
            InitializeComponent();
        }
    }
}
