/*
 * Code-behind for a WPF dialog control whose content and bindings are declared in XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ADDetailsDialog.xaml
    /// </summary>
    public partial class ADDetailsDialog : UserControl
    {
        public ADDetailsDialog()
        {
            // Loads the XAML content; without it the control shows nothing.
            InitializeComponent();
        }
    }
}
