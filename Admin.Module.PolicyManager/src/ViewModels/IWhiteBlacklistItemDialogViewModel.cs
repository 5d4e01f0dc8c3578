/*
 * Declares the web content list entry dialog. Init passes the entry's address, comment, optional
 * date added and list type, plus the tenants and the entries already listed. SelectedTenantId
 * reports the tenant chosen.
 */
using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using ListType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabProfile.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// Edits one entry of the web content allow or block list.
    /// </summary>
    public interface IWhiteBlacklistItemDialogViewModel : IDialogViewModel
    {
        long SelectedTenantId { get; }

        void Init(string address, string comment, DateTime? dateAdded, ListType listType,
                  IEnumerable<TenantItem> tenants, IEnumerable<ContentControlListEntry> existingEntries);
    }
}
