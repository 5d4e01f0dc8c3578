/*
 * Numbers 41 names from ID (0) to MetaRowGuid (44). Explicit values leave 6, 8, 15 and 33 without
 * a name, so casting one of those integers gives an unnamed value.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClient
    {
        ID,
        MachineName,
        LastAccess,
        ProgramVersion,
        Engine1Version,
        OnDemandExclude,
        /// <summary>
        /// Set to 7, which skips 6; ClientOptionsState likewise jumps to 9, skipping 8.
        /// </summary>
        MonitorOptions = 7,
        ClientOptionsState = 9,
        SigUpdateState,
        SigUpdateDate,
        PgmUpdateDate,
        PgmUpdateState,
        AutoUpdate,
        MonitorArchiveLimit = 16,
        MonitorExclude,
        MailOptions,
        Account,
        Engine2Version,
        Options,
        Password,
        MailProxy,
        OutbreakShield,
        FirewallOptions,
        SigsUpToDate,
        ClientSigUpdate,
        SettingsChangedFlags,
        Language,
        DalnoLioSigIntVersion,
        Engine1Type,
        Engine2Type,
        /// <summary>
        /// Set to 34, so after Engine1Type at 31 and Engine2Type at 32, the value 33 has no name;
        /// later members count on from here.
        /// </summary>
        NetgroupID = 34,
        MiiEnabled,
        MonitorFileLimit,
        FileTypes,
        MetaAgentNotify,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
