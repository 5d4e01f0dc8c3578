/*
 * Holds a netgroup id and an optional tenant id; both are fixed at construction, and the tenant id
 * may be null.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class StartMigrationEvent
    {
        public int NetgroupId { get; private set; }
        public long? TenantId { get; private set; }

        public StartMigrationEvent(int netgroupId, long? tenantId)
        {
            NetgroupId = netgroupId;
            TenantId = tenantId;
        }
    }
}
