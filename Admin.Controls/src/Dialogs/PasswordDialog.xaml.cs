/*
 * Code-behind for the password dialog control; its layout is declared in XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : UserControl
    {
        public PasswordDialog()
        {
            // Builds the controls declared in XAML; skipping it leaves the control empty.
            InitializeComponent();
        }
    }
}
