/*
 * Settings contract for internet control: a list of hourly rows, time-based activation and HTTP
 * audit flags, per-weekday, weekly and monthly maxima, and a state code, with every scalar
 * nullable.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class InetCtrlSettings
	{
		/// <summary>
		/// Holds InetCtrlTime rows, each pairing an Hour with one value per weekday.
		/// </summary>
		[DataMember()]
		public List<InetCtrlTime> AccessHour
		{
			get;
			set;
		}

		[DataMember()]
		public bool? ActivateUsingTime
		{
			get;
			set;
		}

		[DataMember()]
		public bool? AuditHttp
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable maxima let null mean unset, distinct from a limit of 0; members serialize
		/// alphabetically, so MaxFriday precedes MaxMonday and MaxMonth.
		/// </summary>
		[DataMember()]
		public int? MaxFriday
		{
			get;
			set;
		}

		[DataMember()]
		public int? MaxMonday
		{
			get;
			set;
		}

		[DataMember()]
		public int? MaxMonth
		{
			get;
			set;
		}

		[DataMember()]
		public int? MaxSaturday
		{
			get;
			set;
		}

		[DataMember()]
		public int? MaxSunday
		{
			get;
			set;
		}

		[DataMember()]
		public int? MaxThursday
		{
			get;
			set;
		}

		[DataMember()]
		public int? MaxTuesday
		{
			get;
			set;
		}

		[DataMember()]
		public int? MaxWednesday
		{
			get;
			set;
		}

		[DataMember()]
		public int? MaxWeek
		{
			get;
			set;
		}

		[DataMember()]
		public int? State
		{
			get;
			set;
		}
	}
}
