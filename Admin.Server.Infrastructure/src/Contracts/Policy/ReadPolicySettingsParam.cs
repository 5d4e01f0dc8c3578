/*
 * Request contract naming the netgroups whose policy settings are read, plus an optional selected
 * netgroup id where null differs from 0.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ReadPolicySettingsParam
	{
		[DataMember()]
		public List<int> NetgroupIds
		{
			get;
			set;
		}

		[DataMember()]
		public int? SelectedNetgroupId
		{
			get;
			set;
		}
	}
}
