/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout; it adds no
 * other logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for InstallServerDialog.xaml
    /// </summary>
    public partial class InstallServerDialog : UserControl
    {
        public InstallServerDialog()
        {
            this.InitializeComponent();
        }
    }
}
