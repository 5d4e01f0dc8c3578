/*
 * Squid settings made of three nullable switches and a Blacklist marked with a parameterless
 * CompareProperties. GetDefault turns on EnableSecSrv and EnableVirusScan, turns off reports, and
 * sets an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux
{
	[DataContract]
	public class SquidSettings
	{
		[DataMember]
		public bool? EnableVirusScan { get; set; }
		[DataMember]
		public bool? EnableReports { get; set; }
		[DataMember]
		public bool? EnableSecSrv { get; set; }
		[DataMember]
		[CompareProperties]
		public List<SquidBlacklistItem> Blacklist { get; set; }

		public static SquidSettings GetDefault()
		{
			var result = new SquidSettings
			{
				Blacklist = new List<SquidBlacklistItem>(),
				EnableSecSrv = true,
				EnableVirusScan = true,
				EnableReports = false,
			};
			return result;
		}

		/// <summary>
		/// Blacklist must not be null, because Select throws ArgumentNullException on a null
		/// source. Each item is rebuilt through the SquidBlacklistItem copy constructor.
		/// </summary>
		public SquidSettings DeepClone()
		{
			var result = new SquidSettings
			{
				Blacklist = this.Blacklist.Select(item => new SquidBlacklistItem(item)).ToList(),
				EnableSecSrv = this.EnableSecSrv,
				EnableVirusScan = this.EnableVirusScan,
				EnableReports = this.EnableReports
			};
			return result;
		}
	}
}
