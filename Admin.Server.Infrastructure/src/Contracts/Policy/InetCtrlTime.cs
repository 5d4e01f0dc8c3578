/*
 * Contract for one row of the hourly table, an Hour value and a nullable int for each weekday;
 * InetCtrlSettings.AccessHour holds a list of these rows.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class InetCtrlTime
	{
		[DataMember()]
		public int? Friday
		{
			get;
			set;
		}

		[DataMember()]
		public int? Monday
		{
			get;
			set;
		}

		[DataMember()]
		public int? Saturday
		{
			get;
			set;
		}

		[DataMember()]
		public int? Sunday
		{
			get;
			set;
		}

		[DataMember()]
		public int? Thursday
		{
			get;
			set;
		}

		/// <summary>
		/// Declared among the weekdays, but it serializes alphabetically between Friday and Monday.
		/// </summary>
		[DataMember()]
		public int? Hour
		{
			get;
			set;
		}

		[DataMember()]
		public int? Tuesday
		{
			get;
			set;
		}

		[DataMember()]
		public int? Wednesday
		{
			get;
			set;
		}
	}
}
