/*
 * Serializable result that pairs Postfix anti-spam settings with a list of conflicting clients and
 * one bool flag for each setting.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux
{
	[DataContract]
	public class GetPostfixAntiSpamSettingsResult
	{
		[DataMember]
		public List<DiffNetgroupItem> ConflictingClients { get; set; }

		/// <summary>
		/// Settings carries the values themselves. The flags below mark which of them are in
		/// conflict.
		/// </summary>
		[DataMember]
		public PostfixAntiSpamSettings Settings { get; set; }
		
		#region conflict properties

		/// <summary>
		/// Each conflict flag is false when its property has no conflict, the same convention that
		/// the common-settings result documents.
		/// </summary>
		[DataMember]
		public bool EnableBlacklistConflict { get; set; }

		[DataMember]
		public bool EnableWhitelistConflict { get; set; }

		[DataMember]
		public bool EnableAntiSpamConflict { get; set; }

		[DataMember]
		public bool HighSpamActionConflict { get; set; }

		[DataMember]
		public bool HighSpamBodyConflict { get; set; }

		[DataMember]
		public bool HighSpamSubjectConflict { get; set; }

		[DataMember]
		public bool MediumSpamActionConflict { get; set; }

		[DataMember]
		public bool MediumSpamBodyConflict { get; set; }

		[DataMember]
		public bool MediumSpamSubjectConflict { get; set; }

		[DataMember]
		public bool LowSpamActionConflict { get; set; }

		[DataMember]
		public bool LowSpamBodyConflict { get; set; }

		[DataMember]
		public bool LowSpamSubjectConflict { get; set; }

		[DataMember]
		public bool ReportHighSpamConflict { get; set; }

		[DataMember]
		public bool ReportMediumSpamConflict { get; set; }

		[DataMember]
		public bool ReportLowSpamConflict { get; set; }
		#endregion conflict properties
	}
}
