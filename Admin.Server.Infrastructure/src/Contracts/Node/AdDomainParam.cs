/*
 * Request contract with a domain, a server and account credentials as plain strings; no member
 * sets DataMember Order, so they serialize alphabetically as Domain, Password, Server, UserName.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class AdDomainParam
	{
		[DataMember()]
		public string Domain
		{
			get;
			set;
		}

		[DataMember()]
		public string Password
		{
			get;
			set;
		}

		[DataMember()]
		public string Server
		{
			get;
			set;
		}

		[DataMember()]
		public string UserName
		{
			get;
			set;
		}
	}
}
