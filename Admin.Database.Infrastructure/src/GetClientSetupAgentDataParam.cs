/*
 * Serializable list of server names, the only member of this type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class GetClientSetupAgentDataParam
	{
		[DataMember]
		public List<string> ServerNames { get; set; }
	}
}
