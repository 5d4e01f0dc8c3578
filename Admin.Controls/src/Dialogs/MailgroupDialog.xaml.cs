/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout; it adds no
 * other logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for MailgroupDialog.xaml
    /// </summary>
    public partial class MailgroupDialog : UserControl
    {
        public MailgroupDialog()
        {
            this.InitializeComponent();
        }
    }
}
