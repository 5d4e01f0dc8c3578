/*
 * Response contract pairing DeviceCtrlSettings with notify and user-type conflict flags, the
 * conflicting clients and a settings-applied flag, shaped like the content-control read result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ReadDeviceCtrlSettingsResult
	{
		[DataMember()]
		public bool AskNotifyConflict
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

		[DataMember()]
		public DeviceCtrlSettings Settings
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
		public bool UserTypeConflict
		{
			get;
			set;
		}
	}
}
