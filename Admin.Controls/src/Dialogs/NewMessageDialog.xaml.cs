/*
 * New message control defined in XAML; its constructor loads the markup and does no further work.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for NewMessageDialog.xaml
    /// </summary>
    public partial class NewMessageDialog : UserControl
    {
        public NewMessageDialog()
        {
            InitializeComponent();
        }
    }
}
