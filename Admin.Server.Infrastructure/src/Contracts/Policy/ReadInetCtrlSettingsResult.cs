/*
 * Response contract returning InetCtrlSettings with a boolean conflict flag for each Max value,
 * ActivateUsingTime and State, plus the clients in conflict and a settings-applied flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ReadInetCtrlSettingsResult
	{
		[DataMember()]
		public bool ActivateUsingTimeConflict
		{
			get;
			set;
		}

		[DataMember()]
		public List<DiffNetgroupItem> ConflictClients
		{
			get;
			set;
		}

		/// <summary>
		/// Each MaxXConflict flag pairs by name with a nullable MaxX in InetCtrlSettings;
		/// AccessHour and AuditHttp have no conflict flag.
		/// </summary>
		[DataMember()]
		public bool MaxFridayConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool MaxMondayConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool MaxMonthConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool MaxSaturdayConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool MaxSundayConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool MaxThursdayConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool MaxTuesdayConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool MaxWednesdayConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool MaxWeekConflict
		{
			get;
			set;
		}

		/// <summary>
		/// Settings may arrive null, and the conflict flags then read false.
		/// </summary>
		[DataMember()]
		public InetCtrlSettings Settings
		{
			get;
			set;
		}

		[DataMember()]
		public bool SettingsApplied
		{
			get;
			set;
		}

		[DataMember()]
		public bool StateConflict
		{
			get;
			set;
		}
	}
}
