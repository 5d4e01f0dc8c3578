/*
 * One row of the list returned by GetToplistInfectedClients. It pairs a name and a count with the
 * netgroup id and a tenant, and the tenant starts as null.
 */
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
	[DataContract(Name = nameof(InfectionInfo), Namespace = Constants.DefaultContractNamespace)]
	public sealed class InfectionInfo
	{
		#region Fields
		#endregion

		#region Properties

		[DataMember]
		public int Count { get; set; } = 0;

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public TenantContract Tenant { get; set; } = null;

		[DataMember]
		public int NetgroupId { get; set; }
		#endregion
	}
}
