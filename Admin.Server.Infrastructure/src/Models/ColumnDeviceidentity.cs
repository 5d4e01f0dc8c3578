/*
 * Numbers seventeen names from 0 to 16 with no gaps, beginning with Created rather than an ID;
 * UnusedSince is 10 and the Meta names run from 11 to 16.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnDeviceidentity
    {
        Created,
        NetgroupID,
        MachineGuid,
        AccessKey,
        Enabled,
        SecretAccessKey,
        DeliveredAccessKey,
        AesKey,
        DeliveredAesKey,
        UnauthorizedReason,
        UnusedSince,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
