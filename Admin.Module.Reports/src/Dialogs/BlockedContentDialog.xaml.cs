/*
 * Code-behind of the blocked content dialog; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    public partial class BlockedContentDialog : UserControl
    {
        public BlockedContentDialog()
        {
            InitializeComponent();
        }
    }
}
