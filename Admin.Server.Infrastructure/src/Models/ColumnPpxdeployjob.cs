/*
 * Numbers nineteen names from 0 to 18 without gaps; DetectJobID is 12 and the six Meta names take
 * 13 to 18.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxdeployjob
    {
        ID,
        MachineName,
        JobConfigID,
        State,
        ppxplsID,
        Options,
        OptionMinutes,
        Uninstall,
        Result,
        ErrorDesc,
        ExecutionTime,
        Rejects,
        DetectJobID,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
