/*
 * Code-behind of the blocked application dialog; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    public partial class BlockedApplicationDialog : UserControl
    {
        public BlockedApplicationDialog()
        {
            InitializeComponent();
        }
    }
}
