/*
 * Numbers NetgroupID as 0 and PostfixSenderID as 1, then six Meta names from 2 to 7;
 * ColumnPostfixwhitelist uses the same values.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPostfixblacklist
    {
        NetgroupID,
        PostfixSenderID,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
