using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs
{
    /// <summary>
    /// Shows the message of a ShowMessageDialogViewModel.
    /// </summary>
    public partial class ShowMessageDialog : UserControl
    {
        public ShowMessageDialog()
        {
            InitializeComponent();
        }
    }
}
