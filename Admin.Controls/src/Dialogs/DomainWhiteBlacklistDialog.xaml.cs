/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML;
 * no other logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for DomainWhiteBlacklistDialog.xaml
    /// </summary>
    public partial class DomainWhiteBlacklistDialog : UserControl
    {
        public DomainWhiteBlacklistDialog()
        {
            this.InitializeComponent();
        }
    }
}
