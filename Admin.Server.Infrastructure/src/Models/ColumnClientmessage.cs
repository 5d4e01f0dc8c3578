/*
 * Numbers fourteen names from 0 to 13 with no gaps; MessageType is 7 and the six Meta names take 8
 * to 13.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientmessage
    {
        ID,
        MachineName,
        UserName,
        ReportID,
        Message,
        IsMessageRead,
        MessageDate,
        MessageType,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
