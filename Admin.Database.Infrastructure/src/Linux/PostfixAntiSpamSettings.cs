/*
 * Holds Postfix anti-spam settings as nullable values, together with blacklist and whitelist item
 * lists. GetDefault builds an instance in which every field is set. DeepClone copies all fields
 * and rebuilds each list item, so changes to the clone's lists or items do not reach the original.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPostfixsettings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux
{
	[DataContract]
	public class PostfixAntiSpamSettings
	{
		/// <summary>
		/// Marks the list for CompareProperties with MergeList true. UndefPath is the string
		/// "IsUndef", which is the name that nameof produces.
		/// </summary>
		[DataMember]
		[CompareProperties(true, nameof(AntiSpamListItem.IsUndef))]
		public List<AntiSpamListItem> BlacklistItems { get; set; }
		/// <summary>
		/// Null means the value is unset. GetDefault gives every one of these a value.
		/// </summary>
		[DataMember]
		public bool? EnableAntiSpam { get; set; }
		[DataMember]
		public AntiSpamAction? HighSpamAction { get; set; }
		[DataMember]
		public string HighSpamBody { get; set; }
		[DataMember]
		public string HighSpamSubject { get; set; }
		[DataMember]
		public AntiSpamAction? LowSpamAction { get; set; }
		[DataMember]
		public string LowSpamBody { get; set; }
		[DataMember]
		public string LowSpamSubject { get; set; }
		[DataMember]
		public AntiSpamAction? MediumSpamAction { get; set; }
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
		[CompareProperties(true, nameof(AntiSpamListItem.IsUndef))]
		public List<AntiSpamListItem> WhitelistItems { get; set; }
		
		/// <summary>
		/// Turns anti-spam on and sets all three actions to Infect. All body and subject texts are
		/// empty, reporting and both list switches are off, and both lists are empty but not null.
		/// </summary>
		public static PostfixAntiSpamSettings GetDefault()
		{
			var result = new PostfixAntiSpamSettings
			{
				EnableAntiSpam = true,
				HighSpamAction = AntiSpamAction.Infect,
				MediumSpamAction = AntiSpamAction.Infect,
				LowSpamAction = AntiSpamAction.Infect,
				HighSpamBody = string.Empty,
				HighSpamSubject = string.Empty,
				MediumSpamBody = string.Empty,
				MediumSpamSubject = string.Empty,
				LowSpamBody = string.Empty,
				LowSpamSubject = string.Empty,
				ReportHighSpam = false,
				ReportMediumSpam = false,
				ReportLowSpam = false,
				UseBlacklist = false,
				UseWhitelist = false,
				BlacklistItems = new List<AntiSpamListItem>(),
				WhitelistItems = new List<AntiSpamListItem>()
			};

			return result;
		}

		/// <summary>
		/// Both lists must be non-null, because calling ConvertAll on a null list throws
		/// NullReferenceException. GetDefault satisfies this.
		/// </summary>
		public PostfixAntiSpamSettings DeepClone()
		{
			var result = new PostfixAntiSpamSettings
			{
				BlacklistItems = BlacklistItems.ConvertAll(thisBlacklistItem => new AntiSpamListItem(thisBlacklistItem)),
				EnableAntiSpam = EnableAntiSpam,
				HighSpamAction = HighSpamAction,
				HighSpamBody = HighSpamBody,
				HighSpamSubject = HighSpamSubject,
				LowSpamAction = LowSpamAction,
				LowSpamBody = LowSpamBody,
				LowSpamSubject = LowSpamSubject,
				MediumSpamAction = MediumSpamAction,
				MediumSpamBody = MediumSpamBody,
				MediumSpamSubject = MediumSpamSubject,
				ReportHighSpam = ReportHighSpam,
				ReportLowSpam = ReportLowSpam,
				ReportMediumSpam = ReportMediumSpam,
				UseBlacklist = UseBlacklist,
				UseWhitelist = UseWhitelist,
				WhitelistItems = WhitelistItems.ConvertAll(thisWhitelistItem => new AntiSpamListItem(thisWhitelistItem))
			};
			return result;
		}
	}
}
