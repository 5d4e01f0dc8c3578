using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs
{
    /// <summary>
    /// Shows the properties of a software entry that are matched.
    /// </summary>
    public partial class SelectPropertiesDialog : UserControl
    {
        public SelectPropertiesDialog()
        {
            InitializeComponent();
        }
    }
}
