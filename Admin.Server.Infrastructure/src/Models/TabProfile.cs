/*
 * Codes for the profile table: per-profile flag bits and the profile type.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table profile
     */
	public static class TabProfile
	{
		[System.Flags]
		[System.Serializable]
		public enum Flag
		{
			None = 0,
			StealthMode = 1 << 0,
			UserMask = (1 << 0) + (1 << 1),
			UserMaskNone = 0 << 0,
			UserMaskUser = 1 << 0,
			UserMaskUserAndAdmin = 1 << 1,
			/// <summary>
			/// List mode uses bits 6 and 7: f &amp; ListModeMask is 64 for blacklist and 128 for
			/// whitelist.
			/// </summary>
			ListModeMask = (1 << 6) + (1 << 7),
			ListModeMaskBlacklist = 1 << 6,
			ListModeMaskWhitelist = 1 << 7
		}

		/// <summary>
		/// Apart from None, the values are powers of two from 1 to 1024. Content_Whitelist and
		/// Content_Blacklist reuse 2 and 4.
		/// </summary>
		[System.Serializable]
		public enum Type
		{
			None = 0,
			Firewall = 1,
			Whitelist = 2,
			Blacklist = 4,
			AppControl = 8,
			AppControlDefault = 16,
			Device = 32,
			DefaultWhitelist = 64,
			DefaultBlacklist = 128,
			BehaviourBlockerWhitelist = 256,
			WebIMWhitelist = 512,

			// Other names for the members above
			Content_Whitelist = Whitelist,
			Content_Blacklist = Blacklist,

			WebControlList = 1024,
		}
	}
}
