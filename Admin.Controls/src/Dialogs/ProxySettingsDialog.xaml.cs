/*
 * Proxy settings control whose fields live in XAML; the constructor only calls InitializeComponent
 * to create them.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ProxySettingsDialog.xaml
    /// </summary>
    public partial class ProxySettingsDialog : UserControl
    {
        public ProxySettingsDialog()
        {
            InitializeComponent();
        }
    }
}
