/*
 * Numbers eleven names from 0 to 10 in order; Access is 4 and six Meta names take 5 to 10.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnLogin
    {
        ID,
        LoginType,
        Name,
        Password,
        Access,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
