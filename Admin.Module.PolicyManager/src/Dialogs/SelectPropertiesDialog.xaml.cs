using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs
{
    /// <summary>
    /// Chooses which properties of a file a file rule matches.
    /// </summary>
    public partial class SelectPropertiesDialog : UserControl
    {
        public SelectPropertiesDialog()
        {
            InitializeComponent();
        }
    }
}
