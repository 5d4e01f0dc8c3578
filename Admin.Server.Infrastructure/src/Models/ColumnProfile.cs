/*
 * Numbers eleven names from 0 to 10; Flag is 4 and six Meta names take 5 to 10.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnProfile
    {
        ID,
        Name,
        Description,
        Type,
        Flag,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
