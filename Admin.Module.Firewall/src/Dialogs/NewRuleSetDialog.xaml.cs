/*
 * Code-behind for a dialog control whose constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Dialogs
{
    public partial class NewRuleSetDialog : UserControl
    {
        public NewRuleSetDialog()
        {
            InitializeComponent();
        }
    }
}
