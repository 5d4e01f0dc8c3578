/*
 * Data contract for updating a report definition that is identified by a Guid string. It carries
 * mail configurations and a schedule type under the namespace set on the contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportschedule;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ReportManager
{
	[DataContract(Namespace = "http://contracts.dalnolio.example/mms")]
	public class UpdateReportDefinitionByGuid
	{
		#region properties

		[DataMember]
		public List<MailConfigInfo> MailConfigInfos { get; set; }

		[DataMember]
		public string Guid { get; set; }

		/// <summary>
		/// This property has no DataMember attribute. The data contract serializer therefore leaves
		/// it out, and it is not filled on deserialization.
		/// </summary>
		public List<string> ServerNames { get; set; }

		[DataMember]
		public Type ScheduleType { get; set; }

		#endregion properties
	}
}
