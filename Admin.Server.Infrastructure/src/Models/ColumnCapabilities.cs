/*
 * Numbers Capability, Has and GoHome from 0 to 2, then six Meta names from 3 to 8, with no ID
 * name.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnCapabilities
    {
        Capability,
        Has,
        GoHome,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
