/*
 * Move-client control built from XAML; InitializeComponent in the constructor is the only code
 * this class runs.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for MoveClientDialog.xaml
    /// </summary>
    public partial class MoveClientDialog : UserControl
    {
        public MoveClientDialog()
        {
            InitializeComponent();
        }
    }
}
