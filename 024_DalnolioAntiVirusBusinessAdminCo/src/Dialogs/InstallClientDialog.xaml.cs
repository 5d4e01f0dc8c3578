using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for InstallClientDialog.xaml
    /// </summary>
    public partial class InstallClientDialog : UserControl
    {
        public InstallClientDialog()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
