using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// The dialog that creates or edits a tenant.
    /// </summary>
    public interface IEditTenantViewModel
    {
        void UpdateView(TenantItem tenant, List<string> serverNames, bool isNew = false);

        bool IsValid();

        ICollection<TenantLoginData> GetSelectedLoginUsers();
    }
}
