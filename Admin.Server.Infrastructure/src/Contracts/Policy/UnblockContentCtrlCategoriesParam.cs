/*
 * Request contract to unblock the content-control categories given by tag strings in the listed
 * netgroups; either list may arrive null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class UnblockContentCtrlCategoriesParam
	{
		[DataMember()]
		public List<string> CategoryTags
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
