/*
 * Serializable pair of a device ID and its access level; the only constructor requires both
 * values, so there is no parameterless one.
 */
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class ClientDeviceParam
	{
		[DataMember]
		public int DeviceID { get; set; }

		[DataMember]
		public TabClientdevice.Access Access { get; set; }

		public ClientDeviceParam(int deviceId, TabClientdevice.Access access)
		{
			DeviceID = deviceId;
			Access = access;
		}
	}
}
