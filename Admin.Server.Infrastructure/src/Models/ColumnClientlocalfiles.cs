/*
 * Numbers ten names from 0 to 9 in order: ID, NetgroupID, FileName, FileType, then six Meta names.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientlocalfiles
    {
        ID,
        NetgroupID,
        FileName,
        FileType,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
