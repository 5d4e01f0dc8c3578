/*
 * Request contract to read application-control rules for the listed netgroups together with a Hash
 * string that the contract passes along unchecked.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ReadAppCtrlRulesParam
	{
		[DataMember()]
		public string Hash
		{
			get;
			set;
		}

		[DataMember()]
		public List<int> NetgroupIds
		{
			get;
			set;
		}
	}
}
