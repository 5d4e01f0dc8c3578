/*
 * Numbers seven Meta names from 0 to 6. Other enums reuse these names at other values, so match
 * them by name, not by integer.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnAny
    {
        MetaUpdateTimestamp,
        MetaRowversion,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid,
        MetaAgentNotify
    }
}
