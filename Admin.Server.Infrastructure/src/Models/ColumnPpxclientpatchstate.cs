/*
 * Starts at NetgroupID = 1, so 0, a field's default, names no member; State is 3 and the Meta
 * names run from 4 to 9.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxclientpatchstate
    {
        NetgroupID = 1,
        PpxPlsID,
        State,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
