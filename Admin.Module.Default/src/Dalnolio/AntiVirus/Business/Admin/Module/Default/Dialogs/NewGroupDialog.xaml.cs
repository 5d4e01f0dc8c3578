using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The name of a new group and whether it takes its parent's settings.
    /// </summary>
    public partial class NewGroupDialog : UserControl
    {
        public NewGroupDialog()
        {
            InitializeComponent();
        }
    }
}
