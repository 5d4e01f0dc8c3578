/*
 * Contract for the backup folder dialog's view model. UpdateView seeds it with the current flag,
 * the folder, and the client tree and tenant lists. Active and Folder expose the edited values,
 * and IsValid reports whether they can be accepted.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// The dialog that adds or edits a backup folder.
    /// </summary>
    public interface IBackupFolderDialogViewModel
    {
        bool Active { get; }

        string Folder { get; }

        bool IsValid();

        void UpdateView(bool active, string folder, IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems);
    }
}
