/*
 * Settings contract for device control, grouping per-device access rules and exception entries
 * with a nullable notify flag and type code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class DeviceCtrlSettings
	{
		[DataMember()]
		public bool? AskNotify
		{
			get;
			set;
		}

		/// <summary>
		/// Both lists arrive null rather than empty when absent.
		/// </summary>
		[DataMember()]
		public List<DeviceCtrlDevice> DeviceAccess
		{
			get;
			set;
		}

		[DataMember()]
		public List<DeviceCtrlException> Exceptions
		{
			get;
			set;
		}

		[DataMember()]
		public int? Type
		{
			get;
			set;
		}
	}
}
