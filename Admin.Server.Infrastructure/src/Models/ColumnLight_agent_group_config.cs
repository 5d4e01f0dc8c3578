/*
 * Numbers eight names from 0 to 7: netgroup_id is 0, remote_scan_server_id is 1, then six Meta
 * names start at 2.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnLight_agent_group_config
    {
        netgroup_id,
        remote_scan_server_id,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
