/*
 * Numbers ID through MetaRowGuid from 0 to 11 in order; UnblockStartTimeUtc and UnblockEndTimeUtc
 * are 4 and 5.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientdevice
    {
        ID,
        MachineName,
        DeviceID,
        Access,
        UnblockStartTimeUtc,
        UnblockEndTimeUtc,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
