/*
 * Pairs a server name with a list of names; the struct constructor chains to this() so all
 * auto-properties are initialized before being assigned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public struct NamesParamElem
	{
		[DataMember]
		public string ServerName { get; set; }

		[DataMember]
		public List<string> Names { get; set; }

		public NamesParamElem(string server, IEnumerable<string> names)
			: this()
		{
			ServerName = server;
			Names = names.ToList();
		}
	}
}
