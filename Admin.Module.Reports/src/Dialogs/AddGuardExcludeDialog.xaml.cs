/*
 * Code-behind of the exclusion dialog; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    public partial class AddGuardExcludeDialog : UserControl
    {
        public AddGuardExcludeDialog()
        {
            InitializeComponent();
        }
    }
}
