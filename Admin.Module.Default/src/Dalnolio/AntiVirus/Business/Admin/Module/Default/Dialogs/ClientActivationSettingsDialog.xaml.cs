using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The rules that move newly activated clients into groups, and when they run.
    /// </summary>
    public partial class ClientActivationSettingsDialog : UserControl
    {
        public ClientActivationSettingsDialog()
        {
            InitializeComponent();
        }
    }
}
