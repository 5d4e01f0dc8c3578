/*
 * Numbers thirteen names from 0 to 12 in order; ExchangespamfilterID is 1, ReportSpam is 6, and
 * the Meta names take 7 to 12.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnExchangefilteraction
    {
        ID,
        ExchangespamfilterID,
        ActionType,
        SuspicionLevel,
        Subject,
        MailText,
        ReportSpam,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
