/*
 * Code-behind for a dialog control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs
{
    public partial class ScanJobDialog : UserControl
    {
        public ScanJobDialog()
        {
            InitializeComponent();
        }
    }
}
