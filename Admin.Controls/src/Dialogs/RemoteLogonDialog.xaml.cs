/*
 * Remote logon control defined by XAML; the code-behind runs nothing beyond InitializeComponent in
 * its constructor.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for RemoteLogonDialog.xaml
    /// </summary>
    public partial class RemoteLogonDialog : UserControl
    {
        public RemoteLogonDialog()
        {
            InitializeComponent();
        }
    }
}
