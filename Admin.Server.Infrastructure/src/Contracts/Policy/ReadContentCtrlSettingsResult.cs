/*
 * Response contract pairing ContentCtrlSettings with enable and enable-request conflict flags, the
 * conflicting clients and a settings-applied flag; flags read false when absent.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ReadContentCtrlSettingsResult
	{
		[DataMember()]
		public List<DiffNetgroupItem> ConflictClients
		{
			get;
			set;
		}

		[DataMember()]
		public bool EnableConflict
		{
			get;
			set;
		}

		[DataMember()]
		public bool EnableRequestConflict
		{
			get;
			set;
		}

		[DataMember()]
		public ContentCtrlSettings Settings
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
	}
}
