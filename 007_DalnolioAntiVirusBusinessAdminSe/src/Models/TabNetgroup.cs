namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table netgroup
     */
	public static class TabNetgroup
	{
		/// <summary>
		/// Unknown is 2 here, so an unset 0 reads as Offline.
		/// </summary>
		[System.Serializable]
		public enum ACPowerStatus
		{
			Offline = 0,
			Online = 1,
			Unknown = 2
		}

		[System.Serializable]
		public enum BatteryStatus
		{
			Unknown = 0,
			High = 1,
			Low = 2,
			Critical = 3,
			Charging = 4,
			None = 5
		}

		[System.Serializable]
		public enum Flags
		{
			FlagNone = 0,
			FlagAutoClientSetup = 1 << 0,
		}

		/// <summary>
		/// None (0) and Unknown (1) are distinct codes.
		/// </summary>
		[System.Serializable]
		public enum Hypervisor
		{
			None = 0,
			Unknown = 1,
			VmWare = 2,
			HyperV = 3,
			XenServer = 4,
			Kvm = 5,
			VirtualBox = 6,
		}

		/// <summary>
		/// New codes go in the range of their kind. 107, 1009, 1010 and 2001 are not assigned.
		/// </summary>
		[System.Serializable]
		public enum NetgroupType
		{
			// NULL value
			Invalid = 0,
			// MMS client categories
			MainMms = 1,
			SecMms = 2,
			SubMms = 3,
			//Client categories
			UnknownAgent = 100,
			WindowsAgent = 101,
			LinuxAgent = 102,
			MacAgent = 103,
			ExchangeAgent = 104,
			RemoteScanServerAgent = 105,
			LinuxLightAgent = 106,
			WindowsLightAgent = 108,
			// Common groups/roots
			TenantRoot = 1000,
			MmsRoot = 1001,
			WindowsLimaRoot = 1002,
			WindowsLimaGroup = 1003,
			WindowsLimaADGroup = 1004,
			WindowsLimaLostAndFoundGroup = 1005,
			WindowsLimaSelfActivatedGroup = 1006,
			ExchangeRoot = 1007,
			AndroidRoot = 1008,
			PostfixRoot = 1011,
			SquidRoot = 1012,
			RemoteScanServerGroup = 1013,
			MailProtection365Root = 1014,
			// Migrated clients
			VoyagerMigration = 1015,
			//Client categories
			PostfixAgent = 2000,
			SquidAgent = 2002,
			// VirtualServer tree
			VirtualServerTreeRoot = 10001,
			VirtualAgentTreeRoot = 10002,
		}

		[System.Serializable]
		public enum NodeType
		{
			Root = 0,
			Client = 2,
			Group = 3,
			Exchange = 5,
			LostAndFound = 6,
			Mobile = 7,
			MainMms = 8,
			SecondaryMms = 9,
			SubnetMms = 10,
			SelfActivated = 11,
		}

		/// <summary>
		/// x86 is 0, so an unset value reads as x86.
		/// </summary>
		[System.Serializable]
		public enum OSFlags
		{
			x86 = 0,
			x64 = 1
		}

		[System.Serializable]
		public enum PlatformID
		{
			Windows = 2,
			LinuxServer = 200,
			LinuxClient = 201,
			Mac = 300
		}
	}
}
