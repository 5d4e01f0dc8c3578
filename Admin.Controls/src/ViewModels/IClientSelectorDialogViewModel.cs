using System.Collections.Generic;
using System.Threading.Tasks;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that picks one node of the client tree.
    /// </summary>
    public interface IClientSelectorDialogViewModel
    {
        ClientTreeItemViewModel SelectedItem { get; }

        IEnumerable<Task> InitTaskWithTenant(List<string> serverNames, List<NetgroupType> nodeTypes, bool allowMultipleSelection = true, bool excludeAD = false, long? tenantId = null);
    }
}
