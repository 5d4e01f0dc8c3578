/*
 * One row of the list returned by GetToplistSenders: a sender id and its count, both zero until
 * set.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
	[DataContract(Name = nameof(GetToplistSendersDto), Namespace = Constants.DefaultContractNamespace)]
	public sealed class GetToplistSendersDto
	{
		#region Fields
		#endregion

		#region Properties

		[DataMember]
		public int Count { get; set; } = 0;

		[DataMember]
		public int Sender { get; set; } = 0;
		#endregion
	}
}
