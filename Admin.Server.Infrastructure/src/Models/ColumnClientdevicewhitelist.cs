/*
 * Numbers thirteen names from 0 to 12 without gaps: ID is 0, Identities is 6, and six Meta names
 * take 7 to 12.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientdevicewhitelist
    {
        ID,
        ClientDeviceID,
        ExceptionID,
        Type,
        Description,
        Flags,
        Identities,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
