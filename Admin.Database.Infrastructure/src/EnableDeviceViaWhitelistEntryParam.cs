/*
 * Client-side whitelist entry settings that Convert turns into an UnblockDeviceViaWhitelistParam
 * for a given list of netgroup IDs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public sealed class EnableDeviceViaWhitelistEntryParam
	{
		[DataMember]
		public ClientDeviceWhitelistAccessParam Flag { get; set; }

		[DataMember]
		public string ExceptionID { get; set; }

		[DataMember]
		public string Users { get; set; }

		[DataMember]
		public TabClientdevicewhitelist.Type Type { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public TabDevice.Type DeviceType { get; set; }

		/// <summary>
		/// Flag must be set, since both its Access and Active are read; Access is cast to
		/// TabClientdevicewhitelist.Flags and a null Active becomes false. The netgrouIds list is
		/// assigned as given.
		/// </summary>
		public UnblockDeviceViaWhitelistParam Convert(List<int> netgrouIds)
		{
			return new UnblockDeviceViaWhitelistParam
			{
				NetgroupIds = netgrouIds,
				Access = (TabClientdevicewhitelist.Flags)Flag.Access,
				Description = Description,
				DeviceType = DeviceType,
				Type = Type,
				Active = Flag.Active ?? false,
				ExceptionId = ExceptionID,
				Users = Users
			};
		}
	}
}
