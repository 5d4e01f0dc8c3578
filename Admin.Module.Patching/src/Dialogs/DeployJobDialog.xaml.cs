/*
 * Code-behind of the deploy job dialog; the constructor just loads the control's XAML layout and
 * holds no logic.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Dialogs
{
    /// <summary>
    /// Interaction logic for DeployJobDialog.xaml
    /// </summary>
    public partial class DeployJobDialog : UserControl
    {
        public DeployJobDialog()
        {
            InitializeComponent();
        }
    }
}
