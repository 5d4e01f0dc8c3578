/*
 * Two ways to prepare the folder dialog with the same starting folders and flags: one takes client
 * tree items and tenants, the other takes plain server names. Both carry the placeholder,
 * selection mode, server-side search and Windows-node options.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that edits a list of folders on clients or servers.
    /// </summary>
    public interface ISelectFoldersDialogViewModel
    {
        void InitView(IEnumerable<string> folders, IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems,
            bool allowPlaceHolders, QueryType selectionMode, bool searchOnServer, bool isWindowsNode);

        void InitView(IEnumerable<string> folders, IEnumerable<string> serverNames,
            bool allowPlaceHolders, QueryType selectionMode, bool searchOnServer, bool isWindowsNode);
    }
}
