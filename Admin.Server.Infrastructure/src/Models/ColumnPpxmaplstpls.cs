/*
 * Numbers ppxlstID as 0 and ppxplsID as 1, followed by six Meta names at 2 to 7.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnPpxmaplstpls
    {
        ppxlstID,
        ppxplsID,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
