using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	/// <summary>
	/// Zwraca pojedynczy element grupy odpowiadającej za połączenie [i jego ewentualne rozwinięcie] z pokazaniem zgłoszeń - domyślnie grupa nadawców bez zdefiniowanego nadawcy.
	/// </summary>
	[DataContract]
	public class GetReportItemsPerIncidentSourceResult
	{
		[DataMember]
		public ReportSenderGroup Sender { get; set; }
		/// <summary>
		/// IDs of the reports grouped under Sender.
		/// </summary>
		[DataMember]
		public IDsParam Ids { get; set; }
	}
}
