/*
 * Code-behind of the report module dialog; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Dialogs
{
    public partial class ReportModuleDialog : UserControl
    {
        public ReportModuleDialog()
        {
            InitializeComponent();
        }
    }
}
