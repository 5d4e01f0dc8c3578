/*
 * Code-behind for the log printing dialog control, whose content comes from its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for PrintLogsDialog.xaml
    /// </summary>
    public partial class PrintLogsDialog : UserControl
    {
        public PrintLogsDialog()
        {
            // Creates the XAML-declared elements and wires their named fields.
            InitializeComponent();
        }
    }
}
