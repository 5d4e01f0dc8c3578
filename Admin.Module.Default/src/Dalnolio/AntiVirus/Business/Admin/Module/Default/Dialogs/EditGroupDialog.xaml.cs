using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The clients of a group beside the clients that can be added to it.
    /// </summary>
    public partial class EditGroupDialog : UserControl
    {
        public EditGroupDialog()
        {
            InitializeComponent();
        }
    }
}
