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

			// Other names for the members above
			Allow = Permit,
		}

		[System.Serializable]
		public enum Direction
		{
			Undef = 0,
			Inbound = 1,
			Outbound = 2,
			Both = 3,

			// Other names for the members above
			In = Inbound,
			InBound = Inbound,
			Out = Outbound,
			OutBound = Outbound,
			InOut = Both,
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

			All = TCP_UDP | IGMP | GGP | PUP | IDP | GRE,

			// Application protocols
			ICMP = 128,
			DNS = 256,
			POP3 = 512,
			SMTP = 1024,
			HTTP = 2048,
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

			// Other names for the members above
			ApplicationControl = Application,
			TimeWindow = TimeRange,
			IPRange = IpFrom,
			RangeIp = IpTo,
			IPv4 = Ipv4,
			IPv6 = Ipv6,
			DNS = Dns,
			VendorRules = Vendor,
			AllowVendor = Vendor,
			// Seeded allow-list defaults carry AppControlDefaultWhitelist, which leaving allow-list
			// mode looks for (WhiteListVendorUnDefined).
			VendorWhiteList = Vendor | AppControlDefaultWhitelist,
			Hash = File,
			AllowFiles = File,
			FileWhiteList = File | AppControlDefaultWhitelist,
			BlockFiles = FileExclude,
			AllowDirectories = Folder,
			WhiteListFolder = Folder,
			BlockDirectories = FolderExclude,
			FlagApplication = Application,
			FlagFilenameExtension = File,
			FlagInstaller = Vendor,
			FlagFolderOutlook = Folder,
			FlagFolderUser = FolderExclude,

			// A firewall rule's protocol, applications and ports (NewRuleDialogViewModel.Init reads
			// the one bit that a new rule's ApplicationControl sets).
			Protocol = Application,
			FWCase_If_apply = Application,
			RedAndAfterHours = Application,
			// Application control: the file, folder, vendor order of OnEditRule and Content.
			VendorBlacklist = Vendor,
			BlackListVendorDefined = File,
			WhiteListVendorUnDefined = AppControlDefaultWhitelist,
		}
	}
}
