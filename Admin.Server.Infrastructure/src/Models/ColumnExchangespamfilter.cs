/*
 * Numbers nine names from 0 to 8: ID, NetgroupID, EnableFilter, then the six Meta names from 3.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnExchangespamfilter
    {
        ID,
        NetgroupID,
        EnableFilter,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
