/*
 * A sealed, serializable row for exporting report data. Sender, State and Error are nullable here,
 * so a row can leave them out.
 */
using System;
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{
	[DataContract]
	public sealed class ExportReportItem
	{
		#region properties

		[DataMember]
		public string MachineName { get; set; }

		[DataMember]
		public DateTime? Date { get; set; }

		[DataMember]
		public string FileName { get; set; }

		[DataMember]
		public string VirusName { get; set; }
		
		[DataMember]
		public Sender? Sender { get; set; }

		[DataMember]
		public State? State { get; set; }
		
		[DataMember]
		public Error? Error { get; set; }

		[DataMember]
		public string ArchiveName { get; set; }
		
		[DataMember]
		public string UserName { get; set; }
		
		[DataMember]
		public string ServerName { get; set; }
		
		/// <summary>
		/// SpamLevel is a plain int here, unlike the SpamLevel enum on ReportItem, so mapping from
		/// a ReportItem needs an explicit cast.
		/// </summary>
		[DataMember]
		public int? SpamLevel { get; set; }
		
		[DataMember]
		public string EmailSenderAddress { get; set; }
		
		/// <summary>
		/// Holds the report's CommentItem under a different member name than the Comment property
		/// on ReportItem.
		/// </summary>
		[DataMember]
		public CommentItem CommentItem { get; set; }

		#endregion properties
	}
}
