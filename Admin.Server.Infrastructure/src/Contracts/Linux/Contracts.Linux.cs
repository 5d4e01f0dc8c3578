/*
 * Defines serializable settings messages for the Postfix and Squid types, each area in three
 * roles: a settings object with nullable values, a matching object of non-nullable conflict flags,
 * and wrappers for requests and results. Each Get...Result bundles the settings, their conflict
 * flags and a list of DiffNetgroupItem entries. Each Apply...Param bundles the settings with
 * netgroup ids and an ApplyForGroup switch. The types hold data only, with no shared state or call
 * order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Linux
{
	/// <summary>
	/// Not sealed, unlike most types here; a subclass sent in its place would have to be registered
	/// as a known type for DataContractSerializer to accept it.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public class GetPostfixAntiSpamSettingsResult
	{
		[DataMember]
		public List<DiffNetgroupItem> ConflictClients { get; set; }
		[DataMember]
		public PostfixAntiSpamConflictSettings ConflictSettings { get; set; }
		[DataMember]
		public PostfixAntiSpamSettings Settings { get; set; }
	}

	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public class GetPostfixCommonSettingsResult
	{
		[DataMember]
		public List<DiffNetgroupItem> ConflictClients { get; set; }
		[DataMember]
		public PostfixCommonSettingsConflictSettings ConflictSettings { get; set; }
		[DataMember]
		public PostfixCommonSettings Settings { get; set; }
	}

	/// <summary>
	/// Each flag mirrors a PostfixAntiSpamSettings member by name with a Conflict suffix, with two
	/// exceptions. EnableBlacklistConflict and EnableWhitelistConflict stand where the settings
	/// have UseBlacklist and UseWhitelist, and the two item lists have no flag.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public class PostfixAntiSpamConflictSettings
	{
		[DataMember]
		public bool EnableAntiSpamConflict { get; set; }
		[DataMember]
		public bool EnableBlacklistConflict { get; set; }
		[DataMember]
		public bool EnableWhitelistConflict { get; set; }
		[DataMember]
		public bool HighSpamActionConflict { get; set; }
		[DataMember]
		public bool HighSpamBodyConflict { get; set; }
		[DataMember]
		public bool HighSpamSubjectConflict { get; set; }
		[DataMember]
		public bool LowSpamActionConflict { get; set; }
		[DataMember]
		public bool LowSpamBodyConflict { get; set; }
		[DataMember]
		public bool LowSpamSubjectConflict { get; set; }
		[DataMember]
		public bool MediumSpamActionConflict { get; set; }
		[DataMember]
		public bool MediumSpamBodyConflict { get; set; }
		[DataMember]
		public bool MediumSpamSubjectConflict { get; set; }
		[DataMember]
		public bool ReportHighSpamConflict { get; set; }
		[DataMember]
		public bool ReportLowSpamConflict { get; set; }
		[DataMember]
		public bool ReportMediumSpamConflict { get; set; }
	}

	/// <summary>
	/// Every scalar is nullable, which keeps null apart from false, zero or an empty string; list
	/// entries travel as AntiSpamListItem objects.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class PostfixAntiSpamSettings
	{
		[DataMember]
		public List<AntiSpamListItem> BlacklistItems { get; set; }
		[DataMember]
		public bool? EnableAntiSpam { get; set; }
		[DataMember]
		public int? HighSpamAction { get; set; }
		[DataMember]
		public string HighSpamBody { get; set; }
		[DataMember]
		public string HighSpamSubject { get; set; }
		[DataMember]
		public int? LowSpamAction { get; set; }
		[DataMember]
		public string LowSpamBody { get; set; }
		[DataMember]
		public string LowSpamSubject { get; set; }
		[DataMember]
		public int? MediumSpamAction { get; set; }
		[DataMember]
		public string MediumSpamBody { get; set; }
		[DataMember]
		public string MediumSpamSubject { get; set; }
		[DataMember]
		public bool? ReportHighSpam { get; set; }
		[DataMember]
		public bool? ReportLowSpam { get; set; }
		[DataMember]
		public bool? ReportMediumSpam { get; set; }
		[DataMember]
		public bool? UseBlacklist { get; set; }
		[DataMember]
		public bool? UseWhitelist { get; set; }
		[DataMember]
		public List<AntiSpamListItem> WhitelistItems { get; set; }
	}

	/// <summary>
	/// Four flags, one per PostfixCommonSettings member, each named after that member with a
	/// Conflict suffix.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public class PostfixCommonSettingsConflictSettings
	{
		[DataMember]
		public bool AntiVirusActionConflict { get; set; }
		[DataMember]
		public bool AntiVirusBodyConflict { get; set; }
		[DataMember]
		public bool AntiVirusSubjectConflict { get; set; }
		[DataMember]
		public bool EnableAntiVirusConflict { get; set; }
	}

	/// <summary>
	/// One flag per nullable bool in SquidSettings; the Blacklist list has no conflict flag.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public class SquidSettingsConflict
	{
		[DataMember]
		public bool EnableVirusScanConflict { get; set; }
		[DataMember]
		public bool EnableSecSrvConflict { get; set; }
		[DataMember]
		public bool EnableReportsConflict { get; set; }
	}

	/// <summary>
	/// Every item carries its own Added, Deleted and IsUndef bools next to Entry, and ID is
	/// nullable, so an entry can travel without one.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class AntiSpamListItem
	{
		[DataMember]
		public bool Added { get; set; }
		[DataMember]
		public bool Deleted { get; set; }
		[DataMember]
		public string Entry { get; set; }
		[DataMember]
		public int? ID { get; set; }
		[DataMember]
		public bool IsUndef { get; set; }
	}

	/// <summary>
	/// The three Apply...Param types share one shape; NetgroupIds has no initializer, so it may
	/// arrive null as well as empty.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class ApplyPostfixAntiSpamParam
	{
		[DataMember]
		public bool ApplyForGroup { get; set; }
		[DataMember]
		public List<int> NetgroupIds { get; set; }
		[DataMember]
		public PostfixAntiSpamSettings PostfixAntiSpamSettings { get; set; }
	}

	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class ApplyPostfixCommonSettingsParam
	{
		[DataMember]
		public bool ApplyForGroup { get; set; }
		[DataMember]
		public List<int> NetgroupIds { get; set; }
		[DataMember]
		public PostfixCommonSettings PostfixCommonSettings { get; set; }
	}

	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class ApplySquidSettingsParam
	{
		[DataMember]
		public bool ApplyForGroup { get; set; }
		[DataMember]
		public List<int> NetgroupIds { get; set; }
		[DataMember]
		public SquidSettings SquidSettings { get; set; }
	}

	/// <summary>
	/// Sealed, unlike the two Postfix result types, and its settings member is named SquidSettings
	/// rather than Settings, which is also its element name on the wire.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class GetSquidSettingsResult
	{
		[DataMember]
		public List<DiffNetgroupItem> ConflictClients { get; set; }
		[DataMember]
		public SquidSettingsConflict ConflictSettings { get; set; }
		[DataMember]
		public SquidSettings SquidSettings { get; set; }
	}

	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class PostfixCommonSettings
	{
		[DataMember]
		public int? AntiVirusAction { get; set; }
		[DataMember]
		public string AntiVirusBody { get; set; }
		[DataMember]
		public string AntiVirusSubject { get; set; }
		[DataMember]
		public bool? EnableAntiVirus { get; set; }
	}

	/// <summary>
	/// Has the same Added, Deleted, IsUndef and nullable ID members as AntiSpamListItem, with a
	/// string Definition and an int Type in place of Entry.
	/// </summary>
	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class SquidBlacklistItem
	{
		[DataMember]
		public bool Added { get; set; }
		[DataMember]
		public string Definition { get; set; }
		[DataMember]
		public bool Deleted { get; set; }
		[DataMember]
		public int? ID { get; set; }
		[DataMember]
		public bool IsUndef { get; set; }
		[DataMember]
		public int Type { get; set; }
	}

	[DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
	public sealed class SquidSettings
	{
		[DataMember]
		public List<SquidBlacklistItem> Blacklist { get; set; }
		[DataMember]
		public bool? EnableReports { get; set; }
		[DataMember]
		public bool? EnableSecSrv { get; set; }
		[DataMember]
		public bool? EnableVirusScan { get; set; }
	}
}
