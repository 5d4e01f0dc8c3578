/*
 * Counters and version strings returned by GetNotificationBarData for the dashboard notification
 * bar. The Exchange, Postfix and Squid counts are nullable and start as null, while the other
 * counts start at zero. A missing value for those three therefore stays distinct from a real zero.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
	[DataContract(Name = nameof(NotificationBarDataDto), Namespace = Constants.DefaultContractNamespace)]
	public sealed class NotificationBarDataDto
	{
		#region Fields
		#endregion

		#region Properties

		[DataMember]
		public string AvailableMmsVersion { get; set; }

		[DataMember]
		public string CurrentMmsVersion { get; set; }

		[DataMember]
		public int ClientLogCount { get; set; } = 0;

		[DataMember]
		public int? ExchangeCount { get; set; } = null;

		[DataMember]
		public int InfectionCount { get; set; } = 0;

		[DataMember]
		public int InfoErrorCount { get; set; } = 0;

		[DataMember]
		public int PendingPatchesCount { get; set; } = 0;

		[DataMember]
		public int? PostfixCount { get; set; } = null;

		/// <summary>
		/// This flag has no initializer, so it is false until set; SignaturesUpToDate works the
		/// same way.
		/// </summary>
		[DataMember]
		public bool ProgramFilesUpToDate { get; set; }

		[DataMember]
		public int RequestCount { get; set; } = 0;

		[DataMember]
		public int ServerLogCount { get; set; } = 0;

		[DataMember]
		public bool SignaturesUpToDate { get; set; }

		[DataMember]
		public int? SquidCount { get; set; } = null;

		[DataMember]
		public int UnAuthClientsCount { get; set; } = 0;

		[DataMember]
		public int UnAuthExchangeCount { get; set; } = 0;

		[DataMember]
		public int UnAuthServersCount { get; set; } = 0;
		#endregion
	}
}
