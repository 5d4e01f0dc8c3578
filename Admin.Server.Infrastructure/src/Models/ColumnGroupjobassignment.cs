/*
 * Numbers ten names from 0 to 9; GroupID is 3 and six Meta names follow at 4 to 9.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnGroupjobassignment
    {
        ID,
        JobType,
        JobID,
        GroupID,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
