/*
 * Holds the integer codes of the netgroup table as nested enums: power and battery state, setup
 * flags, hypervisor, node types, a second node numbering, OS bitness and platform. NetgroupType
 * groups its codes by range: 1 to 7 for servers, 100 to 123 for clients, 1000 to 1048 for groups
 * and roots, 2000 to 2002 for Postfix and Squid agents, and 10001 to 10009 for virtual tree
 * elements. Most of its members are aliases, so one stored code often has several names.
 */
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
			None = 5,
			/// <summary>
			/// NoBattery is a second name for None, 5, while Unknown, 0, is the unset value.
			/// </summary>
			NoBattery = None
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
		/// New codes go in the range of their kind. 107, 1009, 1010, 1041 and 2001 are not assigned.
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
			/// <summary>
			/// 107 stays unassigned; the later client codes start at 109, with MobileDevice.
			/// </summary>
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

			// Other names for the members above, as the views name them
			Undefined = Invalid,
			/// <summary>
			/// Aliases carry no number of their own, so two names of one code cannot both be case
			/// labels in one switch: case Unknown and case Invalid, both 0, do not compile
			/// together.
			/// </summary>
			Unknown = Invalid,
			None = Invalid,
			Uninitialized = Invalid,
			NODE_TYPE_NONE = Invalid,
			NETGROUP_TYPE_INFECTED = Invalid,
			EmptyNetgroupTreeElement = Invalid,
			Server = MainMms,
			HomeServer = MainMms,
			LocalServer = MainMms,
			MmsStd = MainMms,
			MmsGroup = SecMms,
			Standard = MainMms,
			SecWeb = MainMms,
			SecondaryServer = SecMms,
			Secureserver = SecMms,
			SassServer = SubMms,
			Subnetwork = SubMms,
			SubnetServer = SubMms,
			Subserver = SubMms,
			AgentTreeComputer = UnknownAgent,
			UnsupportedAgent = UnknownAgent,
			Agent = WindowsAgent,
			Client = WindowsAgent,
			/// <summary>
			/// Computer is 101, the WindowsAgent code, while COMPUTER below is 117. Names that
			/// differ only in case do not always share a value here; Mms is 2 but MMS is 1001.
			/// </summary>
			Computer = WindowsAgent,
			WindowsClient = WindowsAgent,
			Windows = WindowsAgent,
			NODE_TYPE_WINDOWS_CLIENT = WindowsAgent,
			NetgroupIDWindowsStation = WindowsAgent,
			Linux = LinuxAgent,
			LinuxClient = LinuxAgent,
			NODE_TYPE_LINUX_CLIENT = LinuxAgent,
			/// <summary>
			/// Lima resolves to MacAgent, 103, while RssAgentLima is LinuxLightAgent, 106.
			/// </summary>
			Lima = MacAgent,
			Mac = MacAgent,
			NgMacComputer = MacAgent,
			NODE_TYPE_MAC_CLIENT = MacAgent,
			ExchangeServer = ExchangeAgent,
			ClientExchange = ExchangeAgent,
			Exchange = ExchangeAgent,
			ExchangeLicense = ExchangeAgent,
			NetgroupIDExchangeItem = ExchangeAgent,
			RssAgent = RemoteScanServerAgent,
			ScanServer = RemoteScanServerAgent,
			RemoteScanServer = RemoteScanServerAgent,
			LinuxRemoteScanServer = RemoteScanServerAgent,
			NODE_TYPE_RSS_CONTAINER_ELEMENT = RemoteScanServerAgent,
			RssAgentLima = LinuxLightAgent,
			RssAgentLightAgentWindows = WindowsLightAgent,
			LightAgent = WindowsLightAgent,
			MandantenRoot = TenantRoot,
			Mandant = TenantRoot,
			AccountRoot = TenantRoot,
			Customer = TenantRoot,
			HomeServerRoot = TenantRoot,
			Root = TenantRoot,
			EsaCustomer = TenantRoot,
			UhdsRootNetgroup = TenantRoot,
			ForestType = TenantRoot,
			LocalRoot = MmsRoot,
			VirtualRoot = MmsRoot,
			AllMms = MmsRoot,
			BbAllMms = MmsRoot,
			MMS = MmsRoot,
			NODE_TYPE_ALL_CLIENTS = MmsRoot,
			NODE_TYPE_ALL_WINDOWS_CLIENTS = MmsRoot,
			ClientGroup = MmsRoot,
			Profile = MmsRoot,
			ServerClientTree = MmsRoot,
			PpcgClient = MmsRoot,
			WindowsGroup = MmsRoot,
			Endpoint = MmsRoot,
			NgRoot = MmsRoot,
			Node = MmsRoot,
			NetgroupIDWindowsGroup = MmsRoot,
			Content = MmsRoot,
			ServerGroup = MmsRoot,
			WinLimaTechRoot = WindowsLimaRoot,
			WinLimaRoot = WindowsLimaRoot,
			Group = WindowsLimaGroup,
			Netgroup = WindowsLimaGroup,
			EditableGroup = WindowsLimaGroup,
			NODE_TYPE_GROUP_ON_WINDOWS = WindowsLimaGroup,
			ConstGroup = WindowsLimaADGroup,
			SubGroup = WindowsLimaADGroup,
			SubGroupNew = WindowsLimaLostAndFoundGroup,
			SelfActivatedGroup = WindowsLimaSelfActivatedGroup,
			ExchangeTechRoot = ExchangeRoot,
			NETGROUP_TYPE_EXCHANGE_ROOT = ExchangeRoot,
			Android = AndroidRoot,
			AndroidPropsGroup = AndroidRoot,
			PostfixTechRoot = PostfixRoot,
			SquidTechRoot = SquidRoot,
			RssGroup = RemoteScanServerGroup,
			ScanServerGroup = RemoteScanServerGroup,
			RssFolder = RemoteScanServerGroup,
			NODE_TYPE_RSS_CONTAINER = RemoteScanServerGroup,
			Migration = VoyagerMigration,
			PostfixHost = PostfixAgent,
			LinuxMailGW = PostfixAgent,
			SquidHost = SquidAgent,
			LinuxHTTPGW = SquidAgent,
			ServerVirtualRoot = VirtualServerTreeRoot,
			// MmsGroup*Root: the master admin's roots, whose GetChildren cases (ServerList, RootList) list the servers
			MmsGroupServerRoot = ServerList,
			/// <summary>
			/// AdminGroupServer is 10001, and AdminGroupClient and AdminSettingsServerRoot are both
			/// 10002.
			/// </summary>
			AdminGroupServer = VirtualServerTreeRoot,
			MmsGroupClientRoot = RootList,
			AdminGroupClient = VirtualAgentTreeRoot,
			AdminSettingsServerRoot = VirtualAgentTreeRoot,
			// the client tree's names
			GROUP = WindowsLimaGroup,
			LocalActiveDirectory = WindowsLimaADGroup,
			MailProtectionRoot = MailProtection365Root,
			MigrationRoot = VoyagerMigration,
			NetgroupWindowsLima = WindowsLimaRoot,
			SubServer = SubMms,
			ROOT = TenantRoot,
			RSS = RemoteScanServerAgent,
			RSSGroup = RemoteScanServerGroup,
			RootMms = MainMms,
			Mms = SecMms,
			SubSubRealMMS = SubMms,
			VirtualServerRoot = VirtualServerTreeRoot,

			// servers
			AvSchutzServer = 4,
			/// <summary>
			/// AvSchutzServer through MasterDevice take 4 to 7, the free codes between SubMms (3)
			/// and UnknownAgent (100).
			/// </summary>
			DefaultServer = 5,
			MasterAdmin = 6,
			MasterDevice = 7,

			// clients
			MobileDevice = 109,
			TerminalServer = 110,
			LinuxServer = 111,
			Simple = 112,
			DefaultClient = 113,
			ExternalClient = 114,
			TypeClient = 115,
			WKS = 116,
			COMPUTER = 117,
			NODE_TYPE_LIMA_CLIENT = 118,
			INACTIVE_CLIENT = 119,
			STUB_CLIENT = 120,
			STG = 121,
			DistributionServer = 122,
			SccmCollectionMember = 123,

			// groups/roots
			CompanySite = 1016,
			RootSite = 1017,
			PpcgRoot = 1018,
			CreateGroupCommand = 1019,
			Unassigned = 1020,
			ActiveDirectory = 1021,
			DefinedUsers = 1022,
			DefinedComputers = 1023,
			InstallIntoTenantDummy = 1024,
			FOLDER_STATIC = 1025,
			NODE_TYPE_GROUP_ON_MAC = 1026,
			NODE_TYPE_GROUP_ON_LINUX = 1027,
			NODE_TYPE_GROUP_ON_LIMA = 1028,
			SubTenant = 1029,
			SubTenantTemplateLData = 1030,
			SubTenantTemplateLHog = 1031,
			SubTenantTemplateStandard = 1032,
			SubTenantTemplateSubserver = 1033,
			PseudoCustomer = 1034,
			RootDomain = 1035,
			WorkgroupDomain = 1036,
			ExchangeDatabase = 1037,
			EngineZone = 1038,
			SuperEngineZone = 1039,
			Tenant = 1040,
			TENANT = Tenant,
			// the client tree's activation names: the group and tenant types that OnActivate accepts
			UnassignedContainer = GROUP,
			/// <summary>
			/// UnassignedContainer reaches 1003 through GROUP and WindowsLimaGroup, and
			/// UnassignedTenantContainer reaches 1040 through TENANT. Neither adds a code, so
			/// MailProtectionGroup resumes at 1042.
			/// </summary>
			UnassignedTenantContainer = TENANT,
			MailProtectionGroup = 1042,
			MailProtectionGroupMember = 1043,
			Provider = 1044,
			All = 1045,
			AVK_NETGROUP_USER_DEFINED_STATIC_GROUP = FOLDER_STATIC,
			AVK_NETGROUP_UNIT_SUPER_ROOT = 1046,
			AVK_NETGROUP_UNIT_SUPER_UNASSIGNED_ROOT = 1047,
			Area = 1048,

			// virtual tree elements
			VirtualGroup = 10003,
			/// <summary>
			/// The virtual elements run from 10003 to 10009, after VirtualAgentTreeRoot at 10002.
			/// </summary>
			RolePermissionTreeVirtualGroup = 10004,
			Filter = 10005,
			RootList = 10006,
			ServerList = 10007,
			TabAgents = 10008,
			VirtualServerGroup = 10009,
		}

		[System.Serializable]
		public enum MyNetgroupType
		{
			/// <summary>
			/// The int cast is needed because a member of another enum does not convert implicitly
			/// in an enum initializer. Computers takes COMPUTER's 117 at compile time, so
			/// renumbering COMPUTER changes it too.
			/// </summary>
			Computers = (int)NetgroupType.COMPUTER,
		}

		[System.Serializable]
		public enum NodeType
		{
			/// <summary>
			/// NodeType numbers on its own scale: MainMms is 8 here but 1 in NetgroupType, and
			/// Client is 2 here while NetgroupType's 2 is SecMms, so a cast between the two enums
			/// does not keep the meaning. Codes 1 and 4 are unassigned.
			/// </summary>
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

			// Other names for the members above
			ComputerGroup = Group,
			Server = MainMms,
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
			/// <summary>
			/// 0 has no name, so an unset value is not a defined platform.
			/// </summary>
			Windows = 2,
			LinuxServer = 200,
			LinuxClient = 201,
			Mac = 300
		}
	}
}
