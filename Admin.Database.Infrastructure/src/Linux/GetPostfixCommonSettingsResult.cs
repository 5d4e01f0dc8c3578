using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux
{
	/// <summary>
	/// Common Postfix settings for a set of clients. ConflictingClients lists differing clients,
	/// and each flag below marks one property of Settings.
	/// </summary>
	[DataContract]
	public class GetPostfixCommonSettingsResult
	{
		[DataMember]
		public List<DiffNetgroupItem> ConflictingClients { get; set; }
		[DataMember]
		public PostfixCommonSettings Settings { get; set; }

		#region conflict properties
		/// <summary>
		/// EnableAntiVirus property conflict; false for property without conflict
		/// </summary>
		[DataMember]
		public bool EnableAntiVirusConflict { get; set; }

		/// <summary>
		/// AntiVirusAction property conflict; false for property without conflict
		/// </summary>
		[DataMember]
		public bool AntiVirusActionConflict { get; set; }

		/// <summary>
		/// AntiVirusBody property conflict; false for property without conflict
		/// </summary>
		[DataMember]
		public bool AntiVirusBodyConflict { get; set; }

		/// <summary>
		/// AntiVirusSubject property conflict; false for property without conflict
		/// </summary>
		[DataMember]
		public bool AntiVirusSubjectConflict { get; set; }
		#endregion conflict properties
	}
}
