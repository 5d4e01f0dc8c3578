/*
 * Numbers eight names from 0 to 7: netgroup_id is 0, json is 1, then the six Meta names take 2 to
 * 7.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnLight_agent_statistic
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
