/*
 * SMTP authentication control made of XAML; the constructor loads the markup, and the class adds
 * no logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ServerSmtpAuthDialog.xaml
    /// </summary>
    public partial class ServerSmtpAuthDialog : UserControl
    {
        public ServerSmtpAuthDialog()
        {
            InitializeComponent();
        }
    }
}
