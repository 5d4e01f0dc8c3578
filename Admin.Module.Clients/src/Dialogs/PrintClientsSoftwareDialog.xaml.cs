using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs
{
    /// <summary>
    /// Chooses the software inventory columns that are printed.
    /// </summary>
    public partial class PrintClientsSoftwareDialog : UserControl
    {
        public PrintClientsSoftwareDialog()
        {
            InitializeComponent();
        }
    }
}
