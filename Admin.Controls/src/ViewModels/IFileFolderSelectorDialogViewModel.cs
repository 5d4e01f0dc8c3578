using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that picks a file or folder on a client.
    /// </summary>
    public interface IFileFolderSelectorDialogViewModel
    {
        void Init(ClientItemSelectorType type, IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems, bool allowManualEntry);
    }
}
