namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table policy
     */
	public static class TabPolicy
	{
		/// <summary>
		/// Undef, 0, is neither deny nor permit.
		/// </summary>
		[System.Serializable]
		public enum Access
		{
			Undef = 0,
			Deny = 1,
			Permit = 2,
		}

		[System.Serializable]
		public enum Direction
		{
			Undef = 0,
			Inbound = 1,
			Outbound = 2,
			Both = 3,
		}

		/// <summary>
		/// TCP_UDP is TCP + UDP = 3, and the later protocols are single bits from 4 to 64.
		/// </summary>
		[System.Serializable]
		public enum Protocol
		{
			Undef = 0,
			TCP = 1,
			UDP = 2,
			TCP_UDP = 3,
			IGMP = 4,
			GGP = 8,
			PUP = 16,
			IDP = 32,
			GRE = 64,
		}

		/// <summary>
		/// Bit 18 (262144) is not assigned; BehaviourBlockerWhitelist is bit 19.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum UseCase
		{
			Undef = 0,
			Application = 1 << 0,
			TimeRange = 1 << 1,
			IpFrom = 1 << 2,
			IpTo = 1 << 3,
			Ipv4 = 1 << 4,
			Ipv6 = 1 << 5,
			Dns = 1 << 6,
			Gateway = 1 << 7,
			Wins = 1 << 8,
			Vendor = 1 << 9,
			File = 1 << 10,
			Folder = 1 << 11,
			FileExclude = 1 << 12,
			FolderExclude = 1 << 13,
			AppControlDefault = 1 << 14,
			AppControlDefaultWhitelist = 1 << 15,
			AppControlDefaultBlacklist = 1 << 16,
			ExploitProtectionWhitelist = 1 << 17,
			BehaviourBlockerWhitelist = 1 << 19,
			AntiRansomwareWhitelist = 1 << 20,
		}
	}
}
