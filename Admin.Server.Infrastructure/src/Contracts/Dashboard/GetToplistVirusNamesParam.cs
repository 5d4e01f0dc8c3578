/*
 * Filter for GetToplistVirusNames. Unlike GetToplistSendersParam, it adds a Count that is zero by
 * default. The nullable date bounds and the null NetgroupIds let a caller leave those unset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
	[DataContract(Name = nameof(GetToplistVirusNamesParam), Namespace = Constants.DefaultContractNamespace)]
	public sealed class GetToplistVirusNamesParam
	{
		#region Fields
		#endregion

		#region Properties

		[DataMember]
		public int Count { get; set; } = 0;

		[DataMember]
		public DateTime? From { get; set; } = null;

		[DataMember]
		public List<int> NetgroupIds { get; set; } = null;

		[DataMember]
		public DateTime? To { get; set; } = null;
		#endregion
	}
}
