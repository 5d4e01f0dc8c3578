/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout; it adds no
 * other logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for InstallOverviewDialog.xaml
    /// </summary>
    public partial class InstallOverviewDialog : UserControl
    {
        public InstallOverviewDialog()
        {
            InitializeComponent();
        }
    }
}
