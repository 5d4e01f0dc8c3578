/*
 * Numbers 39 names from ID (0) to MetaRowGuid (38) with no explicit values, so each value is the
 * member's position. The Proxy names sit at 27 to 31 and MetaAgentNotify at 32.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnExchangesettings
    {
        ID,
        MachineName,
        BasicSettings,
        BackgroundSettings,
        StartTimeBackgroundScan,
        EndTimeBackgroundScan,
        PathToDemandScanFolder,
        LastAccess,
        AutoUpdateState,
        ProgramVersion,
        PgmUpdateDate,
        PgmUpdateState,
        Engine1Version,
        Engine2Version,
        SigUpdateDate,
        SigUpdateState,
        ClientSigUpdate,
        SigsUpToDate,
        ScanNewerThan,
        BackgroundScanOptions,
        ProactiveScanOptions,
        OnAccessScanOptions,
        OnAccessLowerAgeLimit,
        Capabilities,
        DalnoLioSigIntVersion,
        Engine1Type,
        Engine2Type,
        ProxyAccess,
        ProxyServerAddress,
        ProxyPort,
        ProxyUserName,
        ProxyPassword,
        /// <summary>
        /// Inserting any member above this one moves MetaAgentNotify, and the six Meta names after
        /// it, up by one.
        /// </summary>
        MetaAgentNotify,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
