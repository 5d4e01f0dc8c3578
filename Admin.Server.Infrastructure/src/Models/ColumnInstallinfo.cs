/*
 * Numbers fourteen names from 0 to 13 without gaps; ErrorFacility and ErrorCode are 6 and 7, and
 * the Meta names take 8 to 13.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnInstallinfo
    {
        ID,
        NetgroupID,
        InstallStatus,
        TimeStampLastChangeUtc,
        Log,
        Type,
        ErrorFacility,
        ErrorCode,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
