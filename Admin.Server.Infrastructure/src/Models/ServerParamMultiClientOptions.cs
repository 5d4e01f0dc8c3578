/*
 * Numbers the multi-client option slots 0 to 48 without gaps, and Count_ gives the number of
 * slots.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ServerParamMultiClientOptions
    {
        
        /// <summary>
        /// This enum starts at 0, while ServerParameter starts IUpdateUser at 1, and names found in
        /// both enums carry different numbers. For example, Edition is 20 here and 38 there, so
        /// convert between them by name, not by casting.
        /// </summary>
        IUpdateUser = 0,
        
        IUpdatePassword = 1,
        
        AdminLastWriteId = 2,
        
        ClientSyncInterval = 3,
        
        SecondaryMMS = 4,
        
        IsHomeServer = 5,
        
        IsClientSecurityVersion = 6,
        
        MmsInterfaceVersion = 7,
        
        ReleaseNoNewUpdateDateEngineA = 8,
        
        ReleaseNoNewUpdateDateEngineB = 9,
        
        DatabaseSupportsUnicode = 10,
        
        IPv6Mode = 11,
        
        SigsUpToDate = 12,
        
        SingleEngineVersion = 13,
        
        EndpointSecurity = 14,
        
        UpdateRegion = 15,
        
        IsBackupVersion = 16,
        
        BackupFolderQuotaClient = 17,
        
        IsTrialVersion = 18,
        
        IsTrialVersionExpired = 19,
        
        Edition = 20,
        
        ClientP2PMaxHops = 21,
        
        ClientP2PRetries = 22,
        
        ClientP2PMaxNumberToServe = 23,
        
        ClientP2PAbandonedConnectionThresholdMin = 24,
        
        LanguageCode = 25,
        
        ADSyncAllowed = 26,
        
        StepwiseProgramUpdateGeneralSettings = 27,
        
        StepwiseProgramUpdateDistributionSettings = 28,
        
        StepwiseProgramUpdateDistributionProgress = 29,
        
        PpxSerial = 30,
        
        Capabilities = 31,
        
        ClientDebug = 32,
        
        TrialCapabilities = 33,
        
        P2PConsiderClientsOnBattery = 34,
        
        P2PConsiderClientsLastAccess = 35,
        
        P2PConsiderClientsSubnet = 36,
        
        P2PConsiderClientsDomain = 37,
        
        P2PConsiderClientsDHCP = 38,
        
        P2PConsiderClientsGateway = 39,
        
        MMSP2PMaxedServedPeers = 40,
        
        MMSP2PAbandonedConnectionThresholdMin = 41,
        
        P2PDisablePGMUpdateDistribution = 42,
        
        DatabaseInformation = 43,
        
        IsExpurgateVersion = 44,
        
        IsClientAntiSpamVersion = 45,
        
        IsServerAntiSpamVersion = 46,
        
        AgentUiPasswordProtectedOptions = 47,
        
        AgentUiImmediateSyncOptions = 48,
        
        /// <summary>
        /// Count_ is 49, one past the last slot (AgentUiImmediateSyncOptions at 48), so it can size
        /// an array indexed by these values; a new option takes 49 and moves Count_ up.
        /// Enum.GetValues also returns Count_, so a loop over every member visits it too.
        /// </summary>
        Count_ = 49,
    }
}
