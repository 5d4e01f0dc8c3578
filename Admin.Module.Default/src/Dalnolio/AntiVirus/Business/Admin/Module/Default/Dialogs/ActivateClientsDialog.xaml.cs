using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The names of the clients to activate in the selected group.
    /// </summary>
    public partial class ActivateClientsDialog : UserControl
    {
        public ActivateClientsDialog()
        {
            InitializeComponent();
        }
    }
}
