/*
 * Numbers ten names from 0 to 9: the four lower-case names netgroup_id through md5_hash take 0 to
 * 3, then six Meta names follow.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnLight_agent_config
    {
        netgroup_id,
        remote_scan_server_id,
        json,
        md5_hash,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
