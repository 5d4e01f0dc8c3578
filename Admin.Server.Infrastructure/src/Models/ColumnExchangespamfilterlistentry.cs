/*
 * Numbers nine names from 0 to 8; ListEntry is 2 and the Meta names run from 3 to 8.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnExchangespamfilterlistentry
    {
        ID,
        ExchangespamfilterlistID,
        ListEntry,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
