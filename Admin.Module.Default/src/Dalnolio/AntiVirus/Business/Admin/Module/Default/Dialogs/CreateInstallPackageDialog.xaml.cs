using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The kind of client, tenant, scan server, address and Windows options of a new install
    /// package.
    /// </summary>
    public partial class CreateInstallPackageDialog : UserControl
    {
        public CreateInstallPackageDialog()
        {
            InitializeComponent();
        }
    }
}
