/*
 * Numbers ten names from 0 to 9 in order; ListType is 3 and the six Meta names take 4 to 9.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnExchangespamfilterlist
    {
        ID,
        ExchangespamfilterID,
        EnableList,
        ListType,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
