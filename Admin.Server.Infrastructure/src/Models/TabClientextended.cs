namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table clientextended
     */
	public static class TabClientextended
	{
		[System.Serializable]
		public enum AntiRansomwareAction
		{
			Report = 0,
			Block = 1,

			// Other names for the members above
			Log = Report,
			BlockAndReport = Block,
		}

		[System.Flags]
		[System.Serializable]
		public enum BeastOptions
		{
			Unknown = 0,
			Enabled = 1 << 0,
			/// <summary>
			/// Bits 1 and 2 (mask 6) hold the action. ActionReport is 0, the value when neither bit
			/// is set.
			/// </summary>
			ActionMask = (1 << 1) + (1 << 2),
			ActionReport = 0 << 1,
			ActionStop = 1 << 1,
			ActionStopAndQuarantine = 1 << 2,
		}

		[System.Flags]
		[System.Serializable]
		public enum BehaviourOptions
		{
			Unknown = 0,
			Enabled = 1 << 0,
			/// <summary>
			/// Same bit layout as BeastOptions.
			/// </summary>
			ActionMask = (1 << 1) + (1 << 2),
			ActionReport = 0 << 1,
			ActionStop = 1 << 1,
			ActionStopAndQuarantine = 1 << 2,
		}

		[System.Serializable]
		public enum ExploitAction
		{
			Report = 0,
			Block = 1,

			// Other names for the members above
			Log = Report,
			BlockProcess = Block,
		}

		[System.Flags]
		[System.Serializable]
		public enum ExtendedOptionFlags
		{
			// Active/Inactive Flags for the client modules
			None = 0,
			HttpScanEnabled = 1 << 0,

			// Avoid HTTP Scan Timeout by sending a string every 15 seconds
			HttpAvoidTimeout = 1 << 1,

			// File size limit for objects which should be scanned
			HttpAVScanSizeLimit = 1 << 2,
			/// <summary>
			/// Bit 7 is 128, just above MaskWebIm (127, bits 0 to 6). MaskAntiSpam is this bit
			/// alone.
			/// </summary>
			AntiSpamEnabled = 1 << 7,

			// Web IM
			MaskWebIm = 127,

			// AntiSpam
			MaskAntiSpam = AntiSpamEnabled,
		}
	}
}
