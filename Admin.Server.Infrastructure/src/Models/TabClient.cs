namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table client
     */
	public static class TabClient
	{
		/// <summary>
		/// Bits 0, 1 and 4 are independent switches; bits 2 and 3 form a two-bit reboot mode field,
		/// read through RebootModeMask.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum AutoUpdate
		{
			Unknown = 0,
			DontLoadSigUpdates = 1 << 0,
			DontLoadProgUpdates = 1 << 1,
			/// <summary>
			/// 4 + 8 = 12. Compare (value &amp; RebootModeMask) with a mode. RebootModeShowDialog
			/// is 0, so HasFlag reports it as set for every value.
			/// </summary>
			RebootModeMask = (1 << 2) + (1 << 3),
			RebootModeShowDialog = 0 << 2,
			RebootModeAddReport = 1 << 2,
			RebootModeForceReboot = 1 << 3,
			/// <summary>
			/// Has the same value, 12, as RebootModeMask, so this mode is the field with both bits
			/// set.
			/// </summary>
			RebootMode___UNUSED = (1 << 2) + (1 << 3),
			AllowIUpdate = 1 << 4,
		}

		[System.Flags]
		[System.Serializable]
		public enum ExcludeType
		{
			Extension = 1 << 0,
			Folder = 1 << 1,
			File = 1 << 2,
			Process = 1 << 3,
			Drive = 1 << 4,
			Directory = Folder,
			FileMask = Extension,
			DriveLetter = Drive,
			/// <summary>
			/// 1 + 2 + 4 + 8 + 16 = 31.
			/// </summary>
			All = Extension | Folder | File | Process | Drive,

			Path = Folder,

			// Which scanners an exclude applies to
			TYPE_ON_ACCESS_SCANNING = 1 << 5,
			TYPE_DIRECT_SCANNING = 1 << 6,
			TYPE_BEHAVIOUR_BLOCKER = 1 << 7,
			TYPE_WHITELIST = 1 << 8,
		}

		[System.Serializable]
		public enum FileTypeParam
		{
			AllFileTypes = 0,
			ProgramFilesAndDocsOnly = 1,

			// Other names for the members above
			Default = AllFileTypes,
		}

		/// <summary>
		/// No member is 0, so a stored 0, with every option off, has no name of its own.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum FirewallOptions
		{
			UserCanDeactivate = 1 << 0,
			UseAutopilot = 1 << 1,
			FirewallActive = 1 << 2,
			UseOffsiteConf = 1 << 3,
			OffsiteConfCanBeEdited = 1 << 4,
			ReportBlockedApplications = 1 << 5,
		}

		/// <summary>
		/// Action sits in bits 4 and 5 (mask 48) and engines in bits 9 and 10 (mask 1536). Bits 0
		/// to 15 match TabJob.MailOptions.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum MailOptions
		{
			Unknown = 0,
			ScanReceive = 1 << 0,
			ScanUnread = 1 << 1,
			ScanOutgoing = 1 << 2,
			UNUSED1 = 1 << 3,
			ActionMask = (1 << 4) + (1 << 5),
			ActionProtocol = 0 << 4,
			ActionDisinfect = 1 << 4,
			ActionDelete = 1 << 5,
			Action___UNUSED = (1 << 4) + (1 << 5),
			DeleteIfCureFailes = 1 << 6,
			AddReportOutgoing = 1 << 7,
			AddReportInfected = 1 << 8,
			EnginesMask = (1 << 9) + (1 << 10),
			EngineA = 0 << 9,
			EngineB = 1 << 9,
			EngineAB = 1 << 10,
			EngineAB_Optimized = (1 << 9) + (1 << 10),
			NotOutgoingReportWithInfoVersion = 1 << 11,
			NotOutgoingReportWithVirusNews = 1 << 12,
			NotifyUser = 1 << 13,
			DontUseOutbreakShield = 1 << 14,
			DontUseOutlookPlugin = 1 << 15,
			MailProtectionIsOff = 1 << 16,
		}

		[System.Flags]
		[System.Serializable]
		public enum MailProxy
		{
			Disabled = 1 << 0,
			AllowTimeout = 1 << 1,
		}

		/// <summary>
		/// Fields span several bits: scan mode is bits 3 and 4 (mask 24), action is bits 5 to 7
		/// (mask 224), engines are bits 14 and 15 (mask 49152), and archive action is bits 18 to 20
		/// (mask 1835008). Test the zero-valued choice of a field by masking, not with HasFlag.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum MonitorOpt
		{
			Unknown = 0,
			MonitorIsOn = 1 << 0,
			Heuristic = 1 << 1,
			ScanArchives = 1 << 2,
			ScanModeMask = (1 << 3) + (1 << 4),
			ScanModeRead = 0 << 3,
			ScanModeExecute = 1 << 3,
			ScanModeReadWrite = 1 << 4,
			ScanMode___UNUSED = (1 << 3) + (1 << 4),
			/// <summary>
			/// As (value &amp; ActionMask) &gt;&gt; 5, DenyAccess is 0, Disinfect 1, Quarantine 2,
			/// Delete 3, Disinfect_DenyAccess 4 and Disinfect_Delete 5, and the two ___UNUSED names
			/// are 6 and 7.
			/// </summary>
			ActionMask = (1 << 5) + (1 << 6) + (1 << 7),
			ActionDenyAccess = 0 << 5,
			ActionDisinfect = 1 << 5,
			ActionQuarantine = 1 << 6,
			ActionDelete = (1 << 5) + (1 << 6),
			ActionDisinfect_DenyAccess = 1 << 7,
			ActionDisinfect_Delete = (1 << 5) + (1 << 7),
			Action___UNUSED1 = (1 << 6) + (1 << 7),
			Action___UNUSED2 = (1 << 5) + (1 << 6) + (1 << 7),
			ScanOnClose = 1 << 8,
			ScanEMailArchives = 1 << 9,
			UserCanChangeMonitorOptions = 1 << 10,
			NotifyUserOnInfection = 1 << 11,
			UNUSED1 = 1 << 12,
			UNUSED2 = 1 << 13,
			EnginesMask = (1 << 14) + (1 << 15),
			EngineA = 0 << 14, // engine A default on/off behaves like program autopilot
			EngineB = 1 << 14,
			EngineAB = 1 << 15, // engine b default on/off behaves like program autopilot
			EngineAB_Optimized = (1 << 14) + (1 << 15),
			CheckSystemAreaOnStart = 1 << 16,
			CheckSystemAreaOnMediaChange = 1 << 17,
			/// <summary>
			/// Shifted right by 18, UseDefault is 0, DenyAccess 1, Disinfect 2, Quarantine 3 and
			/// Delete 4, and 5 to 7 are the ___UNUSED names.
			/// </summary>
			ArchiveActionMask = (1 << 18) + (1 << 19) + (1 << 20),
			ArchiveActionUseDefault = 0 << 18,
			ArchiveActionDenyAccess = 1 << 18,
			ArchiveActionDisinfect = 1 << 19,
			ArchiveActionQuarantine = (1 << 18) + (1 << 19),
			ArchiveActionDelete = 1 << 20,
			ArchiveAction___UNUSED2 = (1 << 20) + (1 << 18),
			ArchiveAction___UNUSED3 = (1 << 20) + (1 << 19),
			ArchiveAction___UNUSED4 = (1 << 20) + (1 << 18) + (1 << 19),
			UNUSED3 = 1 << 21,
			DontCheckNetwork = 1 << 22,
			UNUSED4 = 1 << 23,
			CheckForDialerSpyAdware = 1 << 24,
			UserCanChangeEMailOptions = 1 << 25,
			UserCanChangeWebIMOptions = 1 << 26,
			UNUSED7 = 1 << 27,
			UNUSED8 = 1 << 28,
			UNUSED9 = 1 << 29,
			UNUSED10 = 1 << 30,
		}

		[System.Flags]
		[System.Serializable]
		public enum Options
		{
			Unknown = 0,
			/// <summary>
			/// Bits 0 and 1 (mask 3) choose the tray mode. TrayInAllSessions is 0, the value when
			/// neither bit is set.
			/// </summary>
			TrayMask = (1 << 0) + (1 << 1),
			TrayInAllSessions = 0 << 0,
			TrayInFirstSession = 1 << 0,
			TrayNever = 1 << 1,
			OptionsPassword = 1 << 2,
			AllowQuarantine = 1 << 3,
			AllowScanJobs = 1 << 4,
			DontAllowReportBlockApplication = 1 << 5,
			DontAllowReportBlockWebSide = 1 << 6,
			DontAllowReportBlockDevice = 1 << 7,
		}

		/// <summary>
		/// Values run from 0 to 6 without gaps, so inserting a member shifts every later one.
		/// </summary>
		[System.Serializable]
		public enum OutbreakShieldIndex
		{
			UseProxy = 0,
			ProxyServer = 1,
			Port = 2,
			Username = 3,
			Password = 4,
			SigDownloadMode = 5,
			SigDownloadIntervalHours = 6,
		}

		[System.Serializable]
		public enum OutbreakShieldSigDownloadMode
		{
			Auto = 0,
			Interval = 1,
			Disabled = 2,
		}

		[System.Serializable]
		public enum ScheduleType
		{
			ScheduleManual = 0,
			ScheduleHourly = 1,
			ScheduleDaily = 2,
			ScheduleOnStartUp = 3,

			// Other names for the members above
			Daily = ScheduleDaily,
		}

		/// <summary>
		/// All sets bits 0 to 15, which is 65535. A new flag left out of All is not covered when
		/// All is used.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum SettingsChangedFlags
		{
			None = 0,
			ClientHttp = 1 << 0,
			AntiSpam = 1 << 1,
			FirewalProfiles = 1 << 2,
			FirewalProfileChanged = 1 << 3,
			AccessControl = 1 << 4,
			ContentControl = 1 << 5,
			ApplicationControl = 1 << 6,
			DeviceControl = 1 << 7,
			ClientMesssages = 1 << 8,
			BehaviourBlocker = 1 << 9,
			BackgroundScan = 1 << 10,
			MailSettings = 1 << 11,
			MonitorSettings = 1 << 12,
			LocalScan = 1 << 13,
			ExploitProtection = 1 << 14,
			AntiRansomware = 1 << 15,
			All = ClientHttp | AntiSpam | FirewalProfiles | FirewalProfileChanged | AccessControl
				| ContentControl | ApplicationControl | DeviceControl | ClientMesssages
				| BehaviourBlocker | BackgroundScan | MailSettings | MonitorSettings | LocalScan | ExploitProtection | AntiRansomware
		}

		/// <summary>
		/// -1 is invalid, 0 to 8 follow the update and uninstall cycle, and 100 and up are errors.
		/// Unlike TabExchangesettings.UpdateState, this set also has 7 and 8.
		/// </summary>
		[System.Serializable]
		public enum UpdateState
		{
			// Client is in some kind of invalid state
			Invalid = -1,

			// Just nothing going on
			None = 0,

			// Client got Update-Command -> this means is receiving files from server
			Get = 1,

			// Client has succesfully installed the patch
			Success = 2,

			// Everything that has to do with AV uninstall first set's this flag
			// sometimes the client isn't online / not reachable -> so we keep the state
			// to trigger another uninstall later...
			Uninstall = 3,

			// Client received uninstall-message and starts uninstalling
			DoUninstall = 4,

			// during fw-uninstall the fw has to be uninstalled before av can be uninstalled...
			UninstallFirewall = 5,

			// during fwupdate.inf after the av-client was uninstalled
			InstallFirewall = 6,

			// Client was uninstalled complete
			Uninstalled = 7,

			UpdateInProgress = 8,

			// some errors
			ErrReadFilesFromServer = 100,
			ErrNoUpdateOnServer = 101,
			ErrWhileDoing = 102,
			ErrEngineUpdate = 200,

			// Other names for the members above
			Unkown = Invalid,
		}

		[System.Serializable]
		public enum UpdateType
		{
			UpdateSmart = 0,
			UpdateMms = 1,
			UpdateSelf = 2,

			// Other names for the members above
			MmsUpdate = UpdateMms,
		}
	}
}
