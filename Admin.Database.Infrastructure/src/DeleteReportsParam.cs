/*
 * Groups the report IDs to delete with separate lists for quarantine files to remove through
 * client jobs or from the server, and reports only to be marked deleted.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class DeleteReportsParam
	{
		[DataMember]
		public IDsParam IDs { get; set; }

		[DataMember]
		public IDsParam ReportIDsForDeleteQuarFileFromClientJobs { get; set; }

		[DataMember]
		public NamesParam QuarFilesToDeleteFromServer { get; set; }

		[DataMember]
		public IDsParam ReportIDsToMarkAsDeleted { get; set; }
	}
}
