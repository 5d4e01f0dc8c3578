/*
 * Serializable record pairing a device with its client node, access setting and machine name;
 * every property is a data member, and DeviceID is nullable, unlike the int in ClientDeviceParam.
 */
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	/// <summary>
	/// Zgarniacz dla DatabaseManagerAccessor.GetClientsDevicesById()
	/// </summary>
	[DataContract]
	public class ClientDeviceItem
	{
		[DataMember]
		public IDParam IDParam { get; set; }

		[DataMember]
		public int? DeviceID { get; set; }

		[DataMember]
		public TabClientdevice.Access Access { get; set; }

		[DataMember]
		public string MachineName { get; set; }
	}
}
