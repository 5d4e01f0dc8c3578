using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs
{
    /// <summary>
    /// Interaction logic for ServerBindClientDialog.xaml
    /// </summary>
    public partial class ServerBindClientDialog : UserControl
    {
        public ServerBindClientDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The rows chosen in the list are the clients the commit binds.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ServerBindClientDialogViewModel)?.SelectedClients.ReplaceRange(lvClients.SelectedItems.Cast<BindingClientEntry>());
        }
    }
}
