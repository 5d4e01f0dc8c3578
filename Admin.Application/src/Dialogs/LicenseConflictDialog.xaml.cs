/*
 * WPF user control for a license conflict; its layout and bindings live in XAML, and the
 * constructor only loads that markup.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Application.Dialogs
{
    /// <summary>
    /// Interaction logic for LicenseConflictDialog.xaml
    /// </summary>
    public partial class LicenseConflictDialog : UserControl
    {
        public LicenseConflictDialog()
        {
            InitializeComponent();
        }
    }
}
