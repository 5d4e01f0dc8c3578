/*
 * Code-behind of the quarantine report delete dialog; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    public partial class DeleteQuarantineReportDialog : UserControl
    {
        public DeleteQuarantineReportDialog()
        {
            InitializeComponent();
        }
    }
}
