using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// Lists and edits the web whitelist entries of the chosen servers.
    /// </summary>
    public interface IWebExcludesDialogViewModel : IDialogViewModel
    {
        void Init(List<CollectionItemPair<long?, string>> tenantServerMapping, TenantItem[] tenantsItems);

        void Save(Action action);
    }
}
