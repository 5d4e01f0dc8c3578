namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System.Collections.Generic;
    using System.Linq;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

    /// <summary>
    /// Gives the name of the tenant an item belongs to.
    /// </summary>
    public class TenantNameConverter
    {
        /// <summary>
        /// An item without a tenant belongs to the tenant root and gets its caption. A tenant id
        /// that is not in the list gives an empty string.
        /// </summary>
        public string GetNameFromTenants(long? tenantId, IEnumerable<TenantItem> tenants)
        {
            if (!tenantId.HasValue)
                return ClientTreeItemToDisplayNameConverter.Convert(NetgroupType.TenantRoot, "TenantRoot");

            return tenants?.FirstOrDefault(t => t.Id == tenantId.Value)?.Name ?? string.Empty;
        }
    }
}
