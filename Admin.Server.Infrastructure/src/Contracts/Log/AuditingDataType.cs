/*
 * Numbers the kinds of audit entry by protection area, from anti-ransomware through web, mail and
 * on-access monitoring to client settings and idle scan, with whitelist and exclusion changes as
 * entries of their own. Every value is written out, and the aliases at the end reuse those
 * numbers, so either name stands for the same stored value.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
	[Serializable]
	public enum AuditingDataType
	{
		/// <summary>
		/// Undefinded is 0, the value of an unset field. Every number below is explicit, so adding
		/// or moving members doesn't renumber others.
		/// </summary>
		Undefinded = 0,

		#region AntiRansomware
		AntiRansomware = 1,
		/// <summary>
		/// Each whitelist pair in this enum puts Deleted before Added, here 2 then 3.
		/// </summary>
		AntiRansomwareWhiteListDeleted = 2,
		AntiRansomwareWhiteListAdded = 3,
		#endregion

		#region ExploitProtection
		ExploitProtection = 4,
		ExploitProtectionWhiteListDeleted = 5,
		ExploitProtectionWhiteListAdded = 6,
		#endregion

		#region HIPS
		KeyboardGuard = 7,
		BankGuard = 8,
		BehaviorBlocker = 9,
		BehaviorBlockerWhiteListDeleted = 10,
		BehaviorBlockerWhiteListAdded = 11,
		/// <summary>
		/// The Beast whitelist pair is 12 and 13 in this block, while Beast itself is 19 under
		/// WebProtection.
		/// </summary>
		BeastWhiteListDeleted = 12,
		BeastWhiteListAdded = 13,
		#endregion

		#region Vista
		Amsi = 14,
		#endregion

		#region WebProtection
		WebProtection = 15,
		WebProtectionWhitelistDeleted = 16,
		WebProtectionWhitelistAdded = 17,
		WebProtectionWhitelistChanged = 18,
		Beast = 19,
		#endregion

		#region MailProtection
		MailProtection = 20,
		IncomingMail = 21,
		OutgoingMail = 22,
		MailScanOptions = 23,
		OutbreakShield = 24,
		MailWarnings = 25,
		OutlookProtection = 26,
		#endregion

		#region Port monitoring
		PortMonitoring = 27,
		#endregion

		#region OnAccess / AdvancedScan / IdleScan
		/// <summary>
		/// Values 28 and 29 are unassigned, and numbering resumes at 30.
		/// </summary>
		Monitor = 30,
		/// <summary>
		/// The exclusion and folder pairs from here on put Added before Deleted, the reverse of the
		/// whitelist pairs, so 31 is Added and 32 is Deleted.
		/// </summary>
		MonitorExcludesAdded = 31,
		MonitorExcludesDeleted = 32,
		DeepRay = 33,
		#endregion

		#region Settings
		/// <summary>
		/// Values 34 to 39 are unassigned.
		/// </summary>
		General = 40,
		Updates = 41,
		ProxyServer = 42,
		ClientFunctions = 43,
		ScanJobExcludesAdded = 44,
		ScanJobExcludesDeleted = 45,
		#endregion

		#region IDLE SCAN
		/// <summary>
		/// IdleScan members take 46 to 48 here, apart from the OnAccess/AdvancedScan/IdleScan block
		/// above.
		/// </summary>
		IdleScan = 46,
		IdleScanFoldersAdded = 47,
		IdleScanFoldersDeleted = 48,
		#endregion

		#region Other names for the members above
		/// <summary>
		/// An alias is not a new value: parsing either name gives the same number, and ToString on
		/// a shared number may return either name.
		/// </summary>
		Undefined = Undefinded,
		DeleteItems = AntiRansomwareWhiteListDeleted,
		BBWhitelistEntryDeleted = BehaviorBlockerWhiteListDeleted,
		WhitelistBBItemAdded = BehaviorBlockerWhiteListAdded,
		DeleteWhiteListBeast = BeastWhiteListDeleted,
		FalsePositivesAddedToBeastWhitelist = BeastWhiteListAdded,
		WebWhitelistsRemovalSettingsChanged = WebProtectionWhitelistDeleted,
		WebWhitelistsAdditionSettingsChanged = WebProtectionWhitelistAdded,
		WebWhitelistsModificationSettingsChanged = WebProtectionWhitelistChanged,
		ClientGeneralSettings = General,
		ClientUpdateSettings = Updates,
		ClientProxyServerSettings = ProxyServer,
		ClientAllowedFunctions = ClientFunctions,
		ClientScanjobExcludes = ScanJobExcludesAdded,
		ClientScanjobExcludesDeleted = ScanJobExcludesDeleted,
		ClientIdleScanEnabled = IdleScan,
		ClientIdleScanPathInclude = IdleScanFoldersAdded,
		ClientIdleScanPathIncludeDeleted = IdleScanFoldersDeleted,
		#endregion
	}
}
