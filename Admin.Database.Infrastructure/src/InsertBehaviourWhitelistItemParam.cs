/*
 * Describes one application by hash and name, the report ID it relates to, and a list of server
 * names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class InsertBehaviourWhitelistItemParam
	{
		[DataMember]
		public string Hash { get; set; }

		[DataMember]
		public string ApplicationName { get; set; }

		[DataMember]
		public int ReportId { get; set; }

		[DataMember]
		public List<string> ServerNames { get; set; }
	}
}
