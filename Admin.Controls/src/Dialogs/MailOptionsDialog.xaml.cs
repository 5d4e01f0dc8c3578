/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout; it adds no
 * other logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for MailOptionsDialog.xaml
    /// </summary>
    public partial class MailOptionsDialog : UserControl
    {
        public MailOptionsDialog()
        {
            this.InitializeComponent();
        }
    }
}
