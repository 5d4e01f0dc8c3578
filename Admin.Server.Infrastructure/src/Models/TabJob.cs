/*
 * Numeric codes for the job table: repeat mode and weekdays, per-job switches, mail and scan
 * options, priority, state, scan target and job kind. Most flag enums pack small numbered fields
 * next to single bits, so a field is read by masking with its Mask member and comparing the
 * result, not by testing one bit.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table job
     */
    public static class TabJob
	{
		[System.Flags]
		[System.Serializable]
		public enum Interval
		{
			/// <summary>
			/// The low three bits hold the mode as a number from 0 to 5, not as flags. Example:
			/// weekly on Monday and Friday with a start time is 3 | 8 | 128 | 1024 = 1163, and 1163
			/// &amp; 7 = 3 gives ModeWeekly.
			/// </summary>
			ModeMask = 7,

			ModeOnce = 0,
			ModeHourly = 1,
			ModeDaily = 2,
			ModeWeekly = 3,
			ModeMonthly = 4,
			ModeAtStartup = 5,

			/// <summary>
			/// 1016 is the sum of the seven day bits, 8 through 512.
			/// </summary>
			DaysMask = 1016,
			Monday = 8,
			Tuesday = 16,
			Wednesday = 32,
			Thursday = 64,
			Friday = 128,
			Saturday = 256,
			Sunday = 512,

			UseStartTime = 1024
		}

		[System.Flags]
		[System.Serializable]
		public enum JobParam
		{
			None = 0,
			UserMayCancelJob = 1 << 0,
			DoNotNotifyUser = 1 << 1,
			DontReportProgress = 1 << 2,
			ShutDownWhenReady = 1 << 3,
			JobDisabled = 1 << 4,
			RunDelayed = 1 << 5,
		}

		/// <summary>
		/// Same bit layout as TabClient.MailOptions through bit 15. ActionProtocol and EngineA are
		/// zero, so they mean only that their mask field is clear.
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
			DontUseOutlookPlugin = 1 << 15
		}

		/// <summary>
		/// The uint base lets DontUseAllCPUS take the top bit 0x80000000. The level is p &amp;
		/// PriorityMask, so 0x80000001 is Medium with that bit set.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum Priority : uint
		{
			PriorityMask = 3,
			PriorityHigh = 0,
			PriorityMedium = 1,
			PriorityLow = 2,
			DontUseAllCPUS = 0x80000000,

			// Other names for the members above
			High = PriorityHigh,
			Medium = PriorityMedium,
			Standard = PriorityMedium,
			Low = PriorityLow,
		}

		/// <summary>
		/// Fields sit at bits 2–3 (files), 4–5 (action), 8–9 (action when disinfection fails),
		/// 11–12 (engines) and 13–15 (archive action). Zero members such as FileSmart make HasFlag
		/// return true for any value, so compare the masked field instead. Example:
		/// ActionOnArchivesQuarantine is 8192 + 32768 = 40960.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum ScanParam
		{
			Unknown = 0,
			UseHeuristic = 1 << 0,
			ScanArchives = 1 << 1,
			FileMask = (1 << 2) + (1 << 3),
			FileSmart = 0 << 2,
			FileExecutables = 1 << 2,
			FileAll = 1 << 3,
			ActionOnVirusMask = (1 << 4) + (1 << 5),
			ActionOnVirusReport = 0 << 4,
			ActionOnVirusDesinfect = 1 << 4,
			ActionOnVirusDelete = 1 << 5,
			ActionOnVirusQuarantine = (1 << 4) + (1 << 5),
			ScanMbr = 1 << 6,
			ScanParam____UNUSED1 = 1 << 7,
			ActionOnVirusDesinfectFailMask = (1 << 8) + (1 << 9),
			ActionOnVirusDesinfectFailReport = 0 << 8,
			ActionOnVirusDesinfectFailDesinfect = 1 << 8,
			ActionOnVirusDesinfectFailDelete = 1 << 9,
			ScanParam____UNUSED2 = 1 << 10,
			EnginesMask = (1 << 11) + (1 << 12),
			EnginesEngineA = 0 << 11,
			EnginesEngineB = 1 << 11,
			EnginesEngineAB = 1 << 12,
			EnginesEngineABOptimzed = (1 << 11) + (1 << 12),
			ActionOnArchivesMask = (1 << 13) + (1 << 14) + (1 << 15),
			ActionOnArchivesLikeFiles = 0 << 13,
			ActionOnArchivesReport = 1 << 13,
			ActionOnArchivesDesinfectReport = 1 << 14,
			ActionOnArchivesDesinfectQuarantine = (1 << 13) + (1 << 14),
			ActionOnArchivesDesinfectDelete = 1 << 15,
			ActionOnArchivesQuarantine = (1 << 13) + (1 << 15),
			ActionOnArchivesDelete = (1 << 14) + (1 << 15),
			DontScanEmailArchives = 1 << 16,
			ScanSpyware = 1 << 17,
			DontScanRootkits = 1 << 18
		}

		/// <summary>
		/// Several names share one value, so turning a value back into a name, as ToString does,
		/// may give any of them. Started and Waiting are both 4.
		/// </summary>
		[System.Serializable]
		public enum State
		{
			// Job is in state "work in progress" -> e.g we send this flag when client requests a job
			Open = 0,

			// the job is ready for execution
			Ready = 1,

			// an error occurred while exec the job
			Error = 2,

			// the job has been executed
			Executed = 3,

			// set flag to execute the job next time the client calls
			ExecuteNow = 4,

			Canceled = 5,

			Working = 6,

			Stop = 7,

			// Other names for the members above
			Waiting = ExecuteNow,
			Stopped = Stop,
			Scheduled = Ready,
			Started = ExecuteNow,
			Aborted = Canceled,
			ABORTED = Canceled,
			CRASHED = Error,
			COMPLETED = Executed,
			None = Open,
		}

		[System.Serializable]
		public enum Target
		{
			Undef = -1,
			UserDefined = 0,
			LocalDrives = 1,
			CdRom = 2,
			Disks = 4,
			MemAndStartup = 0x10000,

			// Other names for the members above
			Folders = UserDefined,
		}

		[System.Serializable]
		public enum Type
		{
			Once = 0,
			Periodic = 1,
			QuarFileMoveBack = 6,
			CureFile = 7,
			QuarMoveFile = 8,
			DeleteFile = 9,
			QuarDeleteFile = 10,
			ExchangeOnce = 11,
			ExchangePeriodic = 12,
			BlockKeyboard = 13,
			/// <summary>
			/// Undef is 32, outside the 0–13 job kinds. The four names at the end also equal it, so
			/// testing a job against any of them matches the same jobs.
			/// </summary>
			Undef = 32,

			// Other names for the members above
			ScanOnce = Once,
			ScanPeriodic = Periodic,
			BackupExchangeOnce = ExchangeOnce,
			BackupExchangePeriodic = ExchangePeriodic,
			ScanJob = Once,
			PeriodicScanJob = Periodic,
			ExchangeScanJob = ExchangeOnce,
			PeriodicExchangeScanJob = ExchangePeriodic,
			OnDemand = Once,
			OnDemandScanSingle = Once,
			OnDemandScan = Periodic,
			OnDemandExchange = Periodic,
			OnAccessScanSingle = ExchangeOnce,
			OnAccessScan = ExchangePeriodic,
			Near = ExchangeOnce,

			// Kinds that the job defaults test for and no scan job has
			Sweep = Undef,
			RequestReports = Undef,
			SendReports = Undef,
			DatabaseUpdate = Undef,
		}
	}
}
