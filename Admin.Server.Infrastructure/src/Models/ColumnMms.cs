/*
 * Numbers 25 names from ID (0) to MetaRowGuid (28). Two explicit values leave 10, 11, 16 and 17
 * unnamed.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnMms
    {
        ID,
        Name,
        ServerType,
        LastAccess,
        ProgramVersion,
        ProgramUpdateDate,
        ProgramUpdateState,
        Engine1Version,
        Engine2Version,
        ClientUpdateVersion,
        /// <summary>
        /// ClientUpdateVersion is 9, so fixing this at 12 leaves 10 and 11 without a name.
        /// </summary>
        NetgroupID = 12,
        AllowAutoReboot,
        MmsGuid,
        AllowAutoUpdate,
        /// <summary>
        /// AllowAutoUpdate is 15, so 16 and 17 are skipped before this value of 18.
        /// </summary>
        AnonymousMmsGuid = 18,
        ServerInfo,
        LinuxClientUpdateVersion,
        MacClientUpdateVersion,
        SysSecVersion,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
