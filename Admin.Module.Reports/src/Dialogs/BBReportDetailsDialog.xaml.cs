/*
 * Code-behind of this report details dialog; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    public partial class BBReportDetailsDialog : UserControl
    {
        public BBReportDetailsDialog()
        {
            InitializeComponent();
        }
    }
}
