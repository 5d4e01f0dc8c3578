using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs
{
    /// <summary>
    /// Edits one device control exception.
    /// </summary>
    public partial class NewDeviceRuleDialog : UserControl
    {
        public NewDeviceRuleDialog()
        {
            InitializeComponent();
        }
    }
}
