/*
 * One row of the list returned by GetToplistVirusNames: a virus name and its count, with the count
 * zero until set.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
	[DataContract(Name = nameof(GetToplistVirusNamesDto), Namespace = Constants.DefaultContractNamespace)]
	public sealed class GetToplistVirusNamesDto
	{
		#region Fields
		#endregion

		#region Properties

		[DataMember]
		public int Count { get; set; } = 0;

		[DataMember]
		public string Name { get; set; }
		#endregion
	}
}
