/*
 * Code-behind of the home-server variant of the license conflict control; all content comes from
 * XAML, which InitializeComponent loads in the constructor.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Application.Dialogs
{
    /// <summary>
    /// Interaction logic for LicenseConflictDialogHomeServer.xaml
    /// </summary>
    public partial class LicenseConflictDialogHomeServer : UserControl
    {
        public LicenseConflictDialogHomeServer()
        {
            InitializeComponent();
        }
    }
}
