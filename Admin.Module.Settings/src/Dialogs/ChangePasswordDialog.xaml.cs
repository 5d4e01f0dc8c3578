/*
 * Code-behind of the change password dialog; InitializeComponent is its only work.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs
{
    public partial class ChangePasswordDialog : UserControl
    {
        public ChangePasswordDialog()
        {
            InitializeComponent();
        }
    }
}
