/*
 * Carries a device type, an access value and an optional duration. It converts to and from
 * UnblockDeviceParam, which stores both enums as ints. The duration is kept only as whole minutes
 * in TimeSpanMinutes, which is the serialized member. The TimeSpan property reads and writes
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevice;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice;
using Type = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{
	[DataContract]
	public class EnableDeviceTypeParam 
	{
		[DataMember]
		public Type Device { get; set; }
		[DataMember]
		public Access Access { get; set; }
		[DataMember]
		public int? TimeSpanMinutes { get; set; }

		[XmlIgnore]
		public TimeSpan? TimeSpan
		{
			get
			{
				if (!TimeSpanMinutes.HasValue) return null;
				return System.TimeSpan.FromMinutes(TimeSpanMinutes.Value);
			}
			// Setting truncates to whole minutes. For example, 90 seconds has a TotalMinutes of
			// 1.5, is stored as 1, and reads back as one minute.
			set => TimeSpanMinutes = value.HasValue ? (int)value.Value.TotalMinutes : null;
		}

		public EnableDeviceTypeParam(Type device, Access access, TimeSpan? timeSpan = null)
		{
			this.Device = device;
			this.Access = access;
			this.TimeSpan = timeSpan;
		}

		/// <summary>
		/// The list reference is placed on the result as given, and both enums are cast to their
		/// int values.
		/// </summary>
		public UnblockDeviceParam Convert(List<int> netgrouIds)
		{
			var result = new UnblockDeviceParam
			{
				NetgroupIds = netgrouIds,
				Access = (int)this.Access,
				DeviceType = (int)this.Device,
				TimeSpanMinutes = this.TimeSpanMinutes
			};
			return result;
		}

		public static EnableDeviceTypeParam Convert(UnblockDeviceParam value, int index)
		{
			// The ints are cast back to the enums without a range check. A number with no named
			// member becomes an unnamed enum value. The minutes are copied directly, so this
			// direction does no rounding.
			var result = new EnableDeviceTypeParam((Type)value.DeviceType, (Access)value.Access)
			{
				TimeSpanMinutes = value.TimeSpanMinutes
			};
			return result;
		}
	}
}
