/*
 * Code-behind that only loads the backup folder dialog's XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs
{
    /// <summary>
    /// Interaction logic for BackupFolderDialog.xaml
    /// </summary>
    public partial class BackupFolderDialog : UserControl
    {
        public BackupFolderDialog()
        {
            InitializeComponent();
        }
    }
}
