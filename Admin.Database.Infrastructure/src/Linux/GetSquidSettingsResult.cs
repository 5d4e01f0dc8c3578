/*
 * Serializable result that carries Squid settings, the conflicting clients, three conflict flags,
 * and a Blacklist held apart from SquidSettings.Blacklist.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux
{
	[DataContract]
	public class GetSquidSettingsResult
	{
		[DataMember]
		public List<DiffNetgroupItem> ConflictingClients { get; set; }

		[DataMember]
		public SquidSettings SquidSettings { get; set; }

		#region conflict properties
		[DataMember]
		public bool EnableVirusScanConflict { get; set; }

		[DataMember]
		public bool EnableSecSrvConflict { get; set; }

		[DataMember]
		public bool EnableReportsConflict { get; set; }
		#endregion conflict properties

		[DataMember]
		public List<SquidBlacklistItem> Blacklist { get; set; }
	}
}
