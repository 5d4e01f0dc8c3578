using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs
{
    /// <summary>
    /// Edits an application control rule for a publisher, with its exceptions.
    /// </summary>
    public partial class NewVendorRuleDialog : UserControl
    {
        public NewVendorRuleDialog()
        {
            InitializeComponent();
        }
    }
}
