/*
 * Code-behind of the print dialog; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    public partial class PrintReportsDialog : UserControl
    {
        public PrintReportsDialog()
        {
            InitializeComponent();
        }
    }
}
