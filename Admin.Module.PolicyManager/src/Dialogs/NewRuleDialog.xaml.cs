using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs
{
    /// <summary>
    /// Chooses the kind of application control rule to add.
    /// </summary>
    public partial class NewRuleDialog : UserControl
    {
        public NewRuleDialog()
        {
            InitializeComponent();
        }
    }
}
