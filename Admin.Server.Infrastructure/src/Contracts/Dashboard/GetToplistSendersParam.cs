/*
 * Filter for GetToplistSenders. The date bounds are nullable and NetgroupIds starts as null, so a
 * new instance carries no filter values and a caller may leave any of them unset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
	[DataContract(Name = nameof(GetToplistSendersParam), Namespace = Constants.DefaultContractNamespace)]
	public sealed class GetToplistSendersParam
	{
		#region Fields
		#endregion

		#region Properties

		[DataMember]
		public DateTime? From { get; set; } = null;

		[DataMember]
		public List<int> NetgroupIds { get; set; } = null;

		[DataMember]
		public DateTime? To { get; set; } = null;
		#endregion
	}
}
