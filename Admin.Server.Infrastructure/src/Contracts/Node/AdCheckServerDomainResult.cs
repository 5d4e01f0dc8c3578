/*
 * Response contract holding one integer check result; without IsRequired, an absent element
 * deserializes as 0, which cannot be told apart from a sent 0.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class AdCheckServerDomainResult
	{
		[DataMember()]
		public int AdCheckResult
		{
			get;
			set;
		}
	}
}
