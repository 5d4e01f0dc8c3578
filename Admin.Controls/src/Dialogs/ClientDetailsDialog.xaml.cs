/*
 * Client details control backed only by XAML; InitializeComponent in the constructor creates its
 * elements, and there is no other code.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ClientDetailsDialog.xaml
    /// </summary>
    public partial class ClientDetailsDialog : UserControl
    {
        public ClientDetailsDialog()
        {
            InitializeComponent();
        }
    }
}
