/*
 * Numbers the server parameters from IUpdateUser at 1 to DevStage at 75.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ServerParameter
    {
        
        /// <summary>
        /// No member is 0, so a default-initialized ServerParameter has no name, and Enum.IsDefined
        /// returns false for it.
        /// </summary>
        IUpdateUser = 1,
        
        IUpdatePassword = 2,
        
        LogFile = 3,
        
        MmsVersion = 4,
        
        MmsInterfaceVersion = 5,
        
        PhoneNotificationInstalled = 6,
        
        AdminV8PasswordNotSet = 7,
        
        MmsSoftwareUpdateAvailable = 8,
        
        IUpdateAccessDataChangedWithIUpdateExe = 9,
        
        IsHomeServer = 10,
        
        IsWinNT = 11,
        
        CreateClientInstallationPacket = 12,
        
        IsClientSecurityVersion = 13,
        
        DatabaseSupportsUnicode = 14,
        
        AdminLastWriteId = 15,
        
        ClientSyncInterval = 16,
        
        MultiSubnetMMSConnection = 17,
        
        MainMMS = 18,
        
        SecondaryMMS = 19,
        
        IsSecondaryMMS = 20,
        
        HasDatabaseConnection = 21,
        
        /// <summary>
        /// No member has the value 22 or 23, so MultiClientOptions is 24, and every later member is
        /// two above its position in the list.
        /// </summary>
        MultiClientOptions = 24,
        
        ProxySettings = 25,
        
        IPv6Mode = 26,
        
        SigsUpToDate = 27,
        
        SingleEngineVersion = 28,
        
        EndpointSecurity = 29,
        
        UpdateRegion = 30,
        
        IsBackupVersion = 31,
        
        /// <summary>
        /// BackupFolder and BackupFolderQuota have no counterpart in ServerParamMultiClientOptions,
        /// while BackupFolderQuotaClient is 34 here and 17 there.
        /// </summary>
        BackupFolder = 32,
        
        BackupFolderQuota = 33,
        
        BackupFolderQuotaClient = 34,
        
        IsExchangeVersion = 35,
        
        IsTrialVersion = 36,
        
        IsTrialVersionExpired = 37,
        
        /// <summary>
        /// Edition is 38 here, and casting 38 to ServerParamMultiClientOptions gives
        /// P2PConsiderClientsDHCP, not that enum's Edition at 20.
        /// </summary>
        Edition = 38,
        
        ClientP2PMaxHops = 39,
        
        ClientP2PRetries = 40,
        
        ClientP2PMaxNumberToServe = 41,
        
        ClientP2PAbandonedConnectionThresholdMin = 42,
        
        LanguageCode = 43,
        
        ADSyncAllowed = 44,
        
        StepwiseProgramUpdateGeneralSettings = 45,
        
        StepwiseProgramUpdateDistributionSettings = 46,
        
        StepwiseProgramUpdateDistributionProgress = 47,
        
        UpdateVersion = 48,
        
        InstallLanguageCodes = 49,
        
        PpxSerial = 50,
        
        Capabilities = 51,
        
        CryptedUrlFriendlyUpdateLogin = 52,
        
        DisplayLicenseLimit = 53,
        
        TestLinks = 54,
        
        ClientDebug = 55,
        
        AdminTitle = 56,
        
        TrialCapabilities = 57,
        
        P2PConsiderClientsOnBattery = 58,
        
        P2PConsiderClientsLastAccess = 59,
        
        P2PConsiderClientsSubnet = 60,
        
        P2PConsiderClientsDomain = 61,
        
        P2PConsiderClientsDHCP = 62,
        
        P2PConsiderClientsGateway = 63,
        
        MMSP2PMaxedServedPeers = 64,
        
        MMSP2PAbandonedConnectionThresholdMin = 65,
        
        P2PDisablePGMUpdateDistribution = 66,
        
        DatabaseInformation = 67,
        
        QueryPageSize = 68,
        
        IsExpurgateVersion = 69,
        
        IsClientAntiSpamVersion = 70,
        
        IsServerAntiSpamVersion = 71,
        
        CheckFeatureLanguageCode = 72,
        
        AgentUiPasswordProtectedOptions = 73,
        
        AgentUiImmediateSyncOptions = 74,
        
        /// <summary>
        /// DevStage at 75 is the highest value, and unlike ServerParamMultiClientOptions this enum
        /// has no count member.
        /// </summary>
        DevStage = 75,
    }
}
