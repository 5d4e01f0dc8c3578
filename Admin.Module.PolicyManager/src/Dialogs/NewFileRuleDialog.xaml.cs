using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs
{
    /// <summary>
    /// Edits an application control rule for a file.
    /// </summary>
    public partial class NewFileRuleDialog : UserControl
    {
        public NewFileRuleDialog()
        {
            InitializeComponent();
        }
    }
}
