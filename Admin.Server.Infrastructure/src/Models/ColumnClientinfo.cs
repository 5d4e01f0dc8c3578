/*
 * Starts at NetgroupID = 1 and counts up to MetaRowGuid at 16, so 0, the default of any field of
 * this type, names no member.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientinfo
    {
        NetgroupID = 1,
        LastAccessUtc,
        ProgramVersion,
        ProgramDate,
        Engine1Version,
        Engine1Date,
        Engine1Type,
        Engine2Version,
        Engine2Date,
        Engine2Type,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
