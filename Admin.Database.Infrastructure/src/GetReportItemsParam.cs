/*
 * Report query options: paging, a date range and filters for read and dependent reports,
 * convertible to the log contract's request type.
 */
using System;
using System.Runtime.Serialization;
using LogContracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class GetReportItemsParam
	{
		[DataMember]
		public int? PageSize { get; set; }

		[DataMember]
		public int PageIndex { get; set; }

		[DataMember]
		public bool HideReadReports { get; set; }

		[DataMember]
		public bool HideDependentReports { get; set; }

		[DataMember]
		public DateTime? DateTo { get; set; }

		[DataMember]
		public DateTime? DateFrom { get; set; }

		/// <summary>
		/// Only the date range and both hide flags are copied; PageSize and PageIndex are left out
		/// of the result.
		/// </summary>
		public LogContracts.GetReportItemsParam Convert()
		{
			return new LogContracts.GetReportItemsParam
			{
				DateFrom = DateFrom,
				DateTo = DateTo,
				HideDependentReports = HideDependentReports,
				HideReadReports = HideReadReports
			};
		}
	}
}
