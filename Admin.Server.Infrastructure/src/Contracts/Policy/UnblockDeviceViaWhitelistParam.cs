/*
 * Request contract to unblock a device by whitelisting it in the listed netgroups, with an
 * exception id, description, users string, active flag, and access, device type and entry type
 * taken from Models types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class UnblockDeviceViaWhitelistParam
	{
		/// <summary>
		/// Access, DeviceType and Type use nested Models types rather than ints, so their
		/// serialized form follows those types' own contracts.
		/// </summary>
		[DataMember()]
		public Models.TabClientdevicewhitelist.Flags Access
		{
			get;
			set;
		}

		[DataMember()]
		public bool Active
		{
			get;
			set;
		}

		[DataMember()]
		public string Description
		{
			get;
			set;
		}

		[DataMember()]
		public Models.TabDevice.Type DeviceType
		{
			get;
			set;
		}

		[DataMember()]
		public string ExceptionId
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

		[DataMember()]
		public Models.TabClientdevicewhitelist.Type Type
		{
			get;
			set;
		}

		[DataMember()]
		public string Users
		{
			get;
			set;
		}
	}
}
