/*
 * Request contract carrying a list of machine names and one netgroup id, serialized by
 * DataContractSerializer; ToString flattens both into a single line of text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ActivateClientParam
	{
		[DataMember()]
		public List<string> MachineNames
		{
			get;
			set;
		}

		[DataMember()]
		public int NetgroupId
		{
			get;
			set;
		}

		/// <summary>
		/// With ["a","b"] and 7 this yields "MachineNames: (a,b), NetgroupId: 7"; a null
		/// MachineNames makes string.Join throw ArgumentNullException.
		/// </summary>
		public override string ToString()
		{
			return "MachineNames: (" + string.Join(",", this.MachineNames) + "), NetgroupId: " + this.NetgroupId;
		}
	}
}
