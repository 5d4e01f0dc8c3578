/*
 * Numbers netgroup_id as 0 and json as 1, followed by six Meta names at 2 to 7.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnLight_agent_status
    {
        netgroup_id,
        json,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
