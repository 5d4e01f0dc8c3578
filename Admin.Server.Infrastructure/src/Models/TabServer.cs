/*
 * Holds string keys for groups of server settings and, as nested enums, the numbered members that
 * ToColumn turns into ColumnServer values, plus enums for values that some settings hold. Each
 * ToColumn overload does one explicit cast, so a caller takes a group key and a member of one of
 * the enums and converts the member to address one entry. Most group enums restart their numbering
 * at 2, so many groups produce the same ColumnServer number, and a number means something only
 * when paired with its group key. The class keeps no state; every member is a constant, a cast or
 * a nested type.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

public static class TabServer
{
	/// <summary>
	/// Unlike the Name constants below, this marker has no Name prefix, and its value is a short
	/// lower-case word rather than a group name.
	/// </summary>
	public const string AdCredentialsMarker = "cred";
	/// <summary>
	/// Each Name constant is a literal string key, so editing a value changes the key itself and
	/// any text compared against the old literal stops matching it.
	/// </summary>
	public const string NameADSync							= "ADSyncSettings";
	public const string NameClientMoveSettings				= "ClientMoveSettings";
	public const string NameBackupFolder					= "BackupFolder";
	public const string NameBackupFolderQuota				= "BackupFolderQuota";
	public const string NameBackupFolderQuotaClient			= "BackupFolderQuotaClient";
	public const string NameBackupPass						= "BackupPass";
	/// <summary>
	/// An int limit that sits among the string keys, next to NameBackupPass and the
	/// BackupPass.EncPass member; the code in this class never checks a value against it.
	/// </summary>
	public const int    BackupPassMaxEncPassLength			= 31;
	public const string NameCleanUp							= "CleanUp";
	public const string NameCleanUpMore						= "CleanUpMore";
	public const string ObsoleteNameCapabilities            = "Capabilities";
	public const string NameEscort							= "Escort";
	public const string NameClientConnect					= "ClientConnect";
	public const string NameIUpAccess						= "IUpAccess";
	public const string NameIUpFeatures						= "IUpFeatures";
	public const string NameIUpLic							= "IUpLic";
	/// <summary>
	/// NameIUpPerAVC and NameIUpPerPGM are two separate keys, while only one enum, IUpPerAVCorPGM,
	/// carries both stems in its name.
	/// </summary>
	public const string NameIUpPerAVC						= "IUpPerAVC";
	public const string NameIUpPerPGM						= "IUpPerPGM";
	public const string NameIUpProxy						= "IUpProxy";
	public const string NameIUpRegion						= "IUpRegion";
	public const string NameMailCount						= "MailCount";
	public const string NameMailPort						= "MailPort";
	public const string NameMailRecipient					= "MailRecipient";
	public const string NameMailSend						= "MailSend";
	public const string NameMailSender						= "MailSender";
	public const string NameMailServer						= "MailServer";
	public const string NameMailTime						= "MailTime";
	public const string NameP2PSettings						= "P2PSettings";
	public const string NameRollback						= "Rollback";
	public const string NameSubnetLoadLimitation			= "SubnetLoadLimitation";
	public const string NameServerLoadLimitation			= "ServerLoadLimitation";
	public const string NameSMTPAuth						= "SMTPAuth";
	/// <summary>
	/// Only the identifiers of these four constants are shortened; the keys are the full strings on
	/// the right, and those are what any text comparison sees.
	/// </summary>
	public const string NameSPUNetgroupLock					= "StepwiseProgramUpdateNetgroupLock";
	public const string NameSPUDis							= "StepwiseProgramUpdateDistributionSettings";
	public const string NameSPUGen							= "StepwiseProgramUpdateGeneralSettings";
	public const string NameSPUPro							= "StepwiseProgramUpdateDistributionProgress";
	public const string NameSubnetMMSConnect				= "SubnetMMSConnect";
	public const string NameWarnings						= "Warnings";
	/// <summary>
	/// The key string here is short, lower-case and differs from the identifier; the enum whose
	/// name matches this string is Ppx.
	/// </summary>
	public const string NamePatchSettings					= "ppx";
	public const string NameClientDebug						= "ClientDebug";
	public const string NameDatabaseInformation				= "DatabaseInformation";
	public const string NameSigUpdateVersionInfo			= "SigUpdateVersionInfo";
	public const string NameSigUpdateSettings				= "SigUpdateSettings";
	public const string NameChangeMonitoring				= "ChangeMonitoring";
	public const string NameTombstoneCleanup				= "TombstoneCleanup";
	public const string NameShouldReportDbFull				= "ShouldReportDbFull";
	public const string NameVersion							= "Version";
	public const string NameSignatureVersion				= "SignatureVersion";
	public const string NameServerNamesForAgents			= "ServerNamesForAgents";
	public const string NameOverrideFirewallOnsite			= "OverrideFirewallOnsite";
	public const string NameOverrideAgentUiPasswordProtectedOptions	= "OverrideAgentUiPasswordProtectedOptions";
	public const string NameOverrideAgentUiImmediateSyncOptions = "OverrideAgentUiImmediateSyncOptions";
	public const string NameLogClientMessages				= "LogClientMessages";

	/// <summary>
	/// Each overload hands back the member's numeric value as a ColumnServer through an explicit
	/// cast, with no check that the number is one ColumnServer defines; for example
	/// AdCredentials.Cred (6) comes back as ColumnServer 6.
	/// </summary>
	public static ColumnServer ToColumn(this AdCredentials value)
	{
		return (ColumnServer)value;
	}

	/// <summary>
	/// ADSync.SyncEnabled (2) and BackupFolder.Folder (2) both convert to ColumnServer 2, so the
	/// result alone cannot tell which group it came from.
	/// </summary>
	public static ColumnServer ToColumn(this ADSync value)
	{
		return (ColumnServer)value;
	}

	/// <summary>
	/// Overloads also exist for enums that start at 0 rather than 2; the cast is the same, so Hour
	/// and its alias Hours both yield 0.
	/// </summary>
	public static ColumnServer ToColumn(this ADSyncIntervalTimeUnit value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this ClientMoveSettings value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this Interval value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this BackupFolder value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this BackupFolderQuota value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this BackupFolderQuotaClient value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this BackupPass value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this CleanUp value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this CleanUpMore value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this Escort value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this ClientConnect value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this IUpAccess value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this IUpFeatures value)
	{
		return (ColumnServer)value;
	}

	/// <summary>
	/// For a Flags enum the cast keeps the combined bits unchanged, e.g. IsGoverment | IsEducation
	/// (0x0001 | 0x0800) yields 0x0801, which is 2049.
	/// </summary>
	public static ColumnServer ToColumn(this LoginFlagType value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this FeatureFlagType value)
	{
		return (ColumnServer)value;
	}


	public static ColumnServer ToColumn(this IUpLic value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this LicLimitNotificationType value)
	{
		return (ColumnServer)value;
	}


	public static ColumnServer ToColumn(this IUpPerAVCorPGM value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this IUpProxy value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this IUpRegion value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this MailCount value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this MailPort value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this MailRecipient value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this MailSend value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this MailReportingOptions value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this MailSender value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this MailServer value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this MailTime value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this P2PSettings value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this Rollback value)
	{
		return (ColumnServer)value;
	}


	public static ColumnServer ToColumn(this ServerLoadLimitation value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SMTPAuth value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SmtpAuthMode value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SPUNetgroupLock value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SPUDis value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SPUGen value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SPUGenEnableOptions value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SPUPro value)
	{
		return (ColumnServer)value;
	}


	public static ColumnServer ToColumn(this SubnetMMSConnect value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this Warnings value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this Ppx value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this ClientDebug value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this ClientDebugExcludes value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this DatabaseInformation value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SigUpdateVersionInfo value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SigUpdateSettings value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this ChangeMonitoring value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this TombstoneCleanup value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this ShouldReportDbFull value)
	{
		return (ColumnServer)value;
	}

	/// <summary>
	/// Inside TabServer the simple name Version binds to the nested enum rather than System.Version
	/// from the imported namespace, because a nested type is found before names from using
	/// directives, so this overload extends TabServer.Version only.
	/// </summary>
	public static ColumnServer ToColumn(this Version value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this SignatureVersion value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this ServerNamesForAgents value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this OverrideFirewallOnsite value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this OverrideAgentUiPasswordProtectedOptions value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this OverrideAgentUiImmediateSyncOptions value)
	{
		return (ColumnServer)value;
	}

	public static ColumnServer ToColumn(this LogClientMessages value)
	{
		return (ColumnServer)value;
	}

	/// <summary>
	/// Numbering here starts at 1 (DCPath) and runs without gaps to 6 (Cred), whereas most group
	/// enums below start at 2.
	/// </summary>
	[Serializable]
	public enum AdCredentials
	{
		DCPath = 1,
		Domain = 2,
		User = 3,
		Password = 4,
		Server = 5,
		Cred = 6,
	}

	/// <summary>
	/// Members start at 2 and nothing is assigned to 0 or 1, so default(ADSync) is 0 and matches no
	/// named member.
	/// </summary>
	[Serializable]
	public enum ADSync
	{
		SyncEnabled = 2,
		SyncIntervalTime = 3,
		TimeLastSync = 4,
		TimeNextSync = 5,
		SyncIntervalTimeUnit = 6,
		TimeOfDay = 7,
	}

	/// <summary>
	/// Hours shares 0 with Hour and Days shares 1 with Day, so Enum.Parse accepts either spelling,
	/// but ToString on such a value may return either name, and code comparing the text form
	/// against one spelling can miss the other.
	/// </summary>
	[Serializable]
	public enum ADSyncIntervalTimeUnit
	{
		Hour = 0,
		Day = 1,

		// Other names for the members above
		Hours = Hour,
		Days = Day,
	}

	[Serializable]
	public enum ClientMoveSettings
	{
		Interval = 2,
		DateTime = 3,
		UseDefaultSettings = 4,
		MoveOnlySelfActivated = 5
	}

	/// <summary>
	/// None is 0, so a default Interval reads as None; the other members run from 1 to 7 with no
	/// gaps.
	/// </summary>
	[Serializable]
	public enum Interval
	{
		None = 0,
		Hourly = 1,
		Daily = 2,
		Weekly = 3,
		Monthly = 4,
		OnInternetConnection = 5,
		Once = 6,
		Immediately = 7
	}

	[Serializable]
	public enum BackupFolder
	{
		Folder = 2
	}

	[Serializable]
	public enum BackupFolderQuota
	{
		Error = 2,
		Warning = 3,
	}

	/// <summary>
	/// Declares the same members and numbers as BackupFolderQuota, so Error converts to 2 and
	/// Warning to 3 from either enum; only the type, and therefore the overload chosen, differs.
	/// </summary>
	[Serializable]
	public enum BackupFolderQuotaClient
	{
		Error = 2,
		Warning = 3,
	}

	[Serializable]
	public enum BackupPass
	{
		EncPass = 2
	}

	[Serializable]
	public enum CleanUp
	{
		ServerLog = 2,
		ServerLogDays = 3,
		LogFiles = 4,
		LogFilesDays = 5,
		Reports = 6,
		ReportsMonths = 7,
		PatchFiles = 8,
		PatchFilesDays = 9,
		ReportHistory = 10,
		ReportHistoryMonths = 11
	}

	[Serializable]
	public enum CleanUpMore
	{
		Clients = 2,
		ClientsDays = 3,
		DeviceIdentity = 4
	}

	[Serializable]
	public enum Escort
	{
		EscortBabe = 2
	}

	[Serializable]
	public enum ClientConnect
	{
		SyncInterval = 2,
		EnableNotify = 3,
		P2PMaxHops = 4,
		P2PRetries = 5,
		P2PMaxNumberToServe = 6,
		P2PAbandonedConnectionThresholdMin = 7,
	}

	[Serializable]
	public enum IUpAccess
	{
		User = 2,
		Password = 3,
		CheckVersion = 4,
		Edition = 5,
		TrialExpired = 6,
		MissingRegistrationAlarmDateUTC = 7,
		/// <summary>
		/// The numbering jumps from 7 to 9, so no member has the value 8.
		/// </summary>
		XdrUser = 9,
		XdrPassword = 10
	}

	[Serializable]
	public enum IUpFeatures
	{
		LoginFlags = 2,
		FeatureFlags = 3,
	}

	/// <summary>
	/// Each member is a single bit, so members combine with |; DunningLevelBit1 (0x0200) and
	/// DunningLevelBit2 (0x0400) are adjacent bits that together give four combinations, from 0 up
	/// to 0x0600.
	/// </summary>
	[Serializable]
	[Flags]
	public enum LoginFlagType
	{
		None = 0x0000,
		IsGoverment = 0x0001,
		IsNotForResale = 0x0002,
		AllowAutomatedLinceseReport = 0x0004,
		NeverDownloadFromAkamai = 0x0008,
		ForceDownloadFromAkamai = 0x0010,
		UseExpurgateAntiSpam = 0x0020,
		AntiSpamFlagValid = 0x0040,
		ServicePremium = 0x0080,
		ServicePremiumPlus = 0x0100,
		DunningLevelBit1 = 0x0200,
		DunningLevelBit2 = 0x0400,
		IsEducation = 0x0800,
		AllowRemoteMaintenance = 0x1000,
	}

	/// <summary>
	/// Members combine with |, e.g. NetworkMonitoring | LinuxWebGateway is 0x05, and None (0) means
	/// that no bit is set.
	/// </summary>
	[Serializable]
	[Flags]
	public enum FeatureFlagType
	{
		/// <summary>
		/// License is not available for server-subnet features
		/// </summary>
		None = 0x00,

		/// <summary>
		/// License is available for network monitoring feature  
		/// </summary>
		NetworkMonitoring = 0x01,

		/// <summary>
		/// License is available (defers depending on installation / subscription)
		/// </summary>
		LinuxEmailGateway = 0x02,

		/// <summary>
		/// License is available (defers depending on installation / subscription)
		/// </summary>
		LinuxWebGateway = 0x04
	}


	[Serializable]
	public enum IUpLic
	{
		LicenseCount = 2,
		ActiveClients = 3,
		LicensesExceeded = 4,
		LicensesLimit = 5,
		LicUploadDate = 6,
		AllowLicUpload = 7,
		LicLimitNotification = 8,
		LicCountNotificationDateUTC = 9,
	}

	/// <summary>
	/// Values rise in declaration order, so a numeric test such as &gt;= FirstExpired (4) selects
	/// exactly FirstExpired and SecondExpired.
	/// </summary>
	[Serializable]
	public enum LicLimitNotificationType
	{
		None = 0,
		FirstNotify = 1,
		SecondNotify = 2,
		ThirdNotify = 3,
		FirstExpired = 4,
		SecondExpired = 5,
	}

	/// <summary>
	/// Status, DateTimeLastStatusChange and DateTimeLastSuccessfulUpdate (4 to 6) each have a
	/// counterpart with the suffix 2 (7 to 9).
	/// </summary>
	[Serializable]
	public enum IUpPerAVCorPGM
	{
		Interval = 2,
		PointInTime = 3,
		Status = 4,
		DateTimeLastStatusChange = 5,
		DateTimeLastSuccessfulUpdate = 6,
		Status2 = 7,
		DateTimeLastStatusChange2 = 8,
		DateTimeLastSuccessfulUpdate2 = 9,
	}

	[Serializable]
	public enum IUpProxy
	{
		User = 2,
		Password = 3,
		Port = 4,
		UseProxy = 5,
		Server = 6
	}

	[Serializable]
	public enum IUpRegion
	{
		Region = 2
	}

	[Serializable]
	public enum MailCount
	{
		Count = 2
	}

	[Serializable]
	public enum MailPort
	{
		Port = 2
	}

	[Serializable]
	public enum MailRecipient
	{
		Recipient = 2
	}

	[Serializable]
	public enum MailSend
	{
		Options = 2
	}

	/// <summary>
	/// Bits combine, e.g. enabled | eppEnabled is 0x05; ToString and Enum.Parse use these
	/// lower-case names, and Enum.Parse matches case unless ignoreCase is set.
	/// </summary>
	[Serializable]
	[Flags]
	public enum MailReportingOptions
	{
		None = 0,			// 0000 
		enabled = 0x01,		// 0001
		fwEnabled = 0x02,	// 0010
		eppEnabled = 0x04	// 0100
	}

	[Serializable]
	public enum MailSender
	{
		Sender = 2
	}

	[Serializable]
	public enum MailServer
	{
		Server = 2
	}

	[Serializable]
	public enum MailTime
	{
		TimeLimit = 2
	}

	[Serializable]
	public enum P2PSettings
	{
		OnBattery = 2,
		LastAccess = 3,
		Subnet = 4,
		Domain = 5,
		DHCP = 6,
		Gateway = 7,
		MmsMaxServedPeers = 8,
		MmsAbandonedConnectionThresholdMin = 9,
	}

	[Serializable]
	public enum Rollback
	{
		BlockTimeEngineA = 2,
		BlockTimeEngineB = 3
	}

	[Serializable]
	public enum ServerLoadLimitation
	{
		ReadOnly = 2,
		Sync = 3,
		Update = 4,
		SendReport = 5,
		SendLargeFile = 6,
		ReceiveLargeFile = 7,
		Enabled = 8,
		PgmUpdate = 9,
	}

	[Serializable]
	public enum SMTPAuth
	{
		Mode = 2,
		User = 3,
		Password = 4,
		Reauthenticate = 5,
		IntervalSeconds = 6,
		Pop3Server = 7,
	}

	/// <summary>
	/// None is 0, so a default SmtpAuthMode reads as None; the two real modes are 1 and 2.
	/// </summary>
	[Serializable]
	public enum SmtpAuthMode
	{
		None = 0,

		/// <summary>
		/// SMTP-Auth login
		/// </summary>
		SmtpAuth = 1,
		
		/// <summary>
		/// Authentication with POP3 server before send a email
		/// </summary>
		SmtpAfterPop3 = 2
	}
	
	[Serializable]
	public enum SPUDis
	{
		TotalSteps = 2,
		StopAbsolute = 3,
		StopPromille = 4,
		StepsAbsolute = 5,
		StepsPromille = 6,
		FirstStepLimit = 7,
	}

	[Serializable]
	public enum SPUGen
	{
		Enable = 2,
		MinClients = 3,
		SyncTimespan = 4,
		StepsTimespan = 5,
		ZombieTimespan = 6,
		ReportTimespan = 7,
	}

	/// <summary>
	/// Both bits together give 3 (Enabled | AutoMode), so HasFlag(AutoMode) is true for both 2 and
	/// 3.
	/// </summary>
	[Serializable]
	[Flags]
	public enum SPUGenEnableOptions
	{
		None = 0,
		Enabled = 0x0001,
		AutoMode = 0x0002
	}

	[Serializable]
	public enum SPUNetgroupLock
	{
		Guid = 2,
		Span = 3,
	}

	[Serializable]
	public enum SPUPro
	{
		ProgramVersion = 2,
		DistributionStep = 3,
		DistributionState = 4,
		LastProgramUpdate = 5,
		LastDistributionStep = 6,
	}

	[Serializable]
	public enum SubnetMMSConnect
	{
		IntervalCheck = 2,
		IntervalForceLoad = 3,
		IntervalUpdate = 4,
		InsertNewReportsImmediately = 5,
	}

	[Serializable]
	public enum Warnings
	{

		SigsOutOfDateReport = 2,
		SigsOutOfDateDays = 3,
		ClientProblemsReport = 4
	}

	[Serializable]
	public enum Ppx
	{

		PatchFilesFolder = 2,
		/// <summary>
		/// The numbering skips 3, so 2, 4 and 5 are the only values this enum defines.
		/// </summary>
		LstDownloadTime = 4,
		LstDownloadInterval = 5,
	}

	[Serializable]
	public enum ClientDebug
	{
		LogFilePath = 2,
		DebugLevel = 3,
		DebugExcludes = 4,
		KeepFileOnRestart = 5,
	}

	/// <summary>
	/// There is no zero member, so a value with no bits set has no name and ToString prints 0.
	/// </summary>
	[Serializable]
	[Flags]
	public enum ClientDebugExcludes
	{
		Registry = 0x0001,
		ComDispatch = 0x0002,
		FunctionTracer = 0x0004,
	}

	[Serializable]
	public enum DatabaseInformation
	{
		DbGuidMod = 2,
		DbGuid = 3,
	}

	[Serializable]
	public enum SigUpdateVersionInfo
	{
		KeepGDSigVersionCount = 2,
		KeepGDSigRollbackVersionCount = 3,
		TimespanDaysToLastAccessForValidClientEngineType = 4,
	}

	[Serializable]
	public enum SigUpdateSettings
	{
		SigUpdateCount = 2,
		SysSecConfigFileName = 3,
		SysSecBusinessConfigFileName = 4,
	}

	[Serializable]
	public enum ChangeMonitoring
	{
		LastVersion1 = 2,
		LastVersion2 = 3
	}

	[Serializable]
	public enum TombstoneCleanup
	{
		UtcDateTime = 2,
		Timestamp = 3
	}

	[Serializable]
	public enum ShouldReportDbFull
	{
		Enabled = 2,
		Reported = 3,
	}

	[Serializable]
	public enum Version
	{
		ServerCurrent = 2,
		ServerUpdate = 3,
	}

	/// <summary>
	/// Members come in Current/Update pairs, with Current on an even number and Update on the next
	/// odd one (2/3, 4/5, 6/7).
	/// </summary>
	[Serializable]
	public enum SignatureVersion
	{
		ServerSignatureACurrent = 2,
		ServerSignatureAUpdate = 3,
		ServerSignatureBCurrent = 4,
		ServerSignatureBUpdate = 5,
		ServerSignatureA64BitCurrent = 6,
		ServerSignatureA64BitUpdate	 = 7,
	}

	[Serializable]
	public enum ServerNamesForAgents
	{
		Main = 2,
		Secondary = 3,
	}

	[Serializable]
	public enum OverrideFirewallOnsite
	{
		Ruleset = 2,
		SuppressFirewallState = 3,
		RuleServertype = 4,
	}

	[Serializable]
	public enum OverrideAgentUiPasswordProtectedOptions
	{
		Options = 2,
	}

	/// <summary>
	/// This enum and OverrideAgentUiPasswordProtectedOptions each define Options = 2, so their
	/// ToColumn results are equal.
	/// </summary>
	[Serializable]
	public enum OverrideAgentUiImmediateSyncOptions
	{
		Options = 2,
	}

	[Serializable]
	public enum LogClientMessages
	{
		LogRebootMessages = 2,
	}
}
