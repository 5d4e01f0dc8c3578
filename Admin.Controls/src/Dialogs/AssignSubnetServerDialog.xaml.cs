/*
 * Code-behind with no logic of its own: the constructor loads the XAML that defines the subnet
 * server assignment control.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for AssignSubnetServerDialog.xaml
    /// </summary>
    public partial class AssignSubnetServerDialog : UserControl
    {
        public AssignSubnetServerDialog()
        {
            InitializeComponent();
        }
    }
}
