/*
 * Bundles what describes a device whitelist exception for a set of IDs: description, exception ID,
 * device type, entry type and access flags.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class ClientDeviceWhitelistParam
	{
		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string ExceptionId { get; set; }

		[DataMember]
		public TabDevice.Type DeviceType { get; set; }

		[DataMember]
		public TabClientdevicewhitelist.Type Type { get; set; }

		[DataMember]
		public ClientDeviceWhitelistAccessParam Flags { get; set; }

		[DataMember]
		public List<int> IDs { get; set; }

		public ClientDeviceWhitelistParam(string description, string exceptionId, TabClientdevicewhitelist.Type type, ClientDeviceWhitelistAccessParam flags, IEnumerable<int> ids, TabDevice.Type devType)
		{
			// ToList copies the sequence, so later changes to the caller's collection do not reach
			// IDs; a null ids argument throws ArgumentNullException.
			IDs = ids.ToList();
			Description = description;
			ExceptionId = exceptionId;
			Type = type;
			Flags = flags;
			DeviceType = devType;
		}
	}
}
