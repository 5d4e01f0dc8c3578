/*
 * Carries a batch of content control list entries for one profile type, together with a list of
 * server names; it has no logic of its own and travels only as a data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure
{
	[DataContract]
	public class UpdateGlobalContentControlListsParam
	{
		[DataMember]
		public List<string> ServerNames { get; set; }

		[DataMember]
		public List<ContentControlListEntry> Urls { get; set; }

		[DataMember]
		public TabProfile.Type RuleType { get; set; }
	}
}
