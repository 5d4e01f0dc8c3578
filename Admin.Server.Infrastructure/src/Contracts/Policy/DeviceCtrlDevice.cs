/*
 * Contract for one device type's access rule, with an optional access value, an undefined flag and
 * an optional start/end date window.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class DeviceCtrlDevice
	{
		[DataMember()]
		public int? Access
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

		/// <summary>
		/// Nothing here ties EndDate to StartDate; either may be null on its own.
		/// </summary>
		[DataMember()]
		public DateTime? EndDate
		{
			get;
			set;
		}

		[DataMember()]
		public bool? IsUndef
		{
			get;
			set;
		}

		[DataMember()]
		public DateTime? StartDate
		{
			get;
			set;
		}
	}
}
