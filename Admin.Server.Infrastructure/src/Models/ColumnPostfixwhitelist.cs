/*
 * Uses the same values as ColumnPostfixblacklist: NetgroupID 0, PostfixSenderID 1, and six Meta
 * names from 2 to 7.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPostfixwhitelist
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
