/*
 * Request contract to unblock one device type with an access code in the listed netgroups,
 * optionally for a number of minutes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class UnblockDeviceParam
	{
		[DataMember()]
		public int Access
		{
			get;
			set;
		}

		[DataMember()]
		public int DeviceType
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
		
		/// <summary>
		/// A null value means no minutes were sent, which stays distinct from 0.
		/// </summary>
		[DataMember()]
		public int? TimeSpanMinutes
		{
			get;
			set;
		}
	}
}
