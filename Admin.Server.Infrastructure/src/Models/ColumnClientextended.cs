/*
 * Numbers 43 names from ID (0) to MetaRowGuid (43). The only explicit value is AVAuditSizeLimit =
 * 5, which leaves 4 unnamed and sets the start for every member after it.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnClientextended
    {
        ID,
        MachineName,
        ExtendedOptionFlags,
        HttpPort,
        /// <summary>
        /// HttpPort is 3, so the jump to 5 skips 4; SpamMessage follows at 6.
        /// </summary>
        AVAuditSizeLimit = 5,
        SpamMessage,
        PossibleSpamMessage,
        FirewallProfile,
        FirewallActive,
        ProductivityAppProfile,
        ProductivityAccessData,
        ProductivityContentData,
        DeviceControlSettings,
        DefaultBackupPath,
        BackgroundScanOptions,
        BehaviourOptions,
        FirewallOffsiteProfile,
        ppxlstID,
        ADRemoteInstallInfo,
        TimeBetweenPatchRetries,
        NumberOfPatchRetries,
        AllowPatchRequests,
        AllowPatchRejects,
        LockClientWhilePatching,
        EnableBankGuard,
        Capabilities,
        CapabilitiesEnabled,
        AutoDetect,
        AutoDeploy,
        EnableKeyboardGuard,
        /// <summary>
        /// NetgroupID is 31 here, while ColumnClient gives the same name 34.
        /// </summary>
        NetgroupID,
        EnableExploitProtection,
        NotifyUserOnExploit,
        ExploitAction,
        EnableAntiRansomware,
        NotifyUserOnAntiRansomware,
        AntiRansomwareAction,
        MetaRowversion,
        MetaUpdateTimestamp,
        MetaUpdateId,
        MetaCreateTimestamp,
        MetaCreateId,
        MetaRowGuid
    }
}
