using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The progress of an install package download; the folder can be opened once it is done.
    /// </summary>
    public partial class DownloadInstallPackageDialog : UserControl
    {
        public DownloadInstallPackageDialog()
        {
            InitializeComponent();
        }
    }
}
