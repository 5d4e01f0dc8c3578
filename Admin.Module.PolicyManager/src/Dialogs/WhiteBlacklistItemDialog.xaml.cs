using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs
{
    /// <summary>
    /// Edits one entry of the web content allow or block list.
    /// </summary>
    public partial class WhiteBlacklistItemDialog : UserControl
    {
        public WhiteBlacklistItemDialog()
        {
            InitializeComponent();
        }
    }
}
