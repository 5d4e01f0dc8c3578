using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs
{
    /// <summary>
    /// Edits an application control rule for a folder.
    /// </summary>
    public partial class NewFolderRuleDialog : UserControl
    {
        public NewFolderRuleDialog()
        {
            InitializeComponent();
        }
    }
}
