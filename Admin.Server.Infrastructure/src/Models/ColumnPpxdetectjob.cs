/*
 * Numbers fourteen names from 0 to 13 in order; ExecutionTime is 7 and the six Meta names take 8
 * to 13.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxdetectjob
    {
        ID,
        JobConfigID,
        MachineName,
        State,
        ppxplsID,
        Result,
        ErrorDesc,
        ExecutionTime,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
