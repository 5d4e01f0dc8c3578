using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public sealed partial class ClientsTreeViewModel : ViewModel, IClientsTreeViewModel
    {
        /// <summary>
        /// Selects the first node of the given server, a root or one of its direct children, with
        /// the name compared ignoring case. The selection stays as it is when no node matches.
        /// </summary>
        private void SelectTreeItem(string serverName)
        {
            var item = Items.SelectMany(root => new[] { root }.Concat(root.Children.OfType<ClientTreeItemViewModel>()))
                .FirstOrDefault(node => node.Item?.ServerName.EqualsI(serverName) == true);
            if (item != null)
            {
                SelectedItem = item;
            }
        }
    }
}
