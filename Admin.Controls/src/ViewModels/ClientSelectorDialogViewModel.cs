/*
 * Hosts the client selector inside a dialog and is exported through MEF as a new instance per
 * import. The constructor takes the injected selector's view and builds the dialog view bound to
 * itself. It reaches the selector's concrete view model through that view's DataContext. Both
 * initialization and the selected item are forwarded to that view model.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IClientSelectorDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ClientSelectorDialogViewModel : ViewDialogModelBase, IClientSelectorDialogViewModel
    {
        private readonly ClientSelectorViewModel _clientSelectorViewModel;

        [ImportingConstructor]
        public ClientSelectorDialogViewModel(IClientSelectorViewModel csViewModel)
        {
            // CSView raises no change notification, so it is assigned before the dialog view is
            // created and bound to this object.
            CSView = csViewModel.View;

            View = new Controls.Dialogs.ClientSelectorDialog { DataContext = this };
             _clientSelectorViewModel = ((CSView as ClientSelector)?.DataContext as ClientSelectorViewModel);
        }

        public Control CSView { get; }

        public IEnumerable<Task> InitTaskWithTenant(List<string> serverNames, List<NetgroupType> nodeTypes, bool allowMultipleSelection = true, bool excludeAD = false, long? tenantId = null)
        {
            return _clientSelectorViewModel.InitTaskWithTenant(serverNames, nodeTypes, allowMultipleSelection, excludeAD, tenantId);
        }

        public Control View { get; }

        public ClientTreeItemViewModel SelectedItem => _clientSelectorViewModel.SelectedItem;
    }
}
