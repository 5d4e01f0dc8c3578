/*
 * Code-behind of the client update settings dialog; it only runs InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs
{
    public partial class ClientUpdateSettingsDialog : UserControl
    {
        public ClientUpdateSettingsDialog()
        {
            InitializeComponent();
        }
    }
}
