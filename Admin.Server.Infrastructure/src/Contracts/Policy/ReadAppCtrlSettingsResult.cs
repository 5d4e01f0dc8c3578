/*
 * Response contract returning application-control settings with conflict flags for mode, state and
 * notify setting, the clients in conflict, a settings-applied flag and two turned-off-by-guard
 * flags.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ReadAppCtrlSettingsResult
	{
		[DataMember()]
		public bool AskNotifyConflict
		{
			get;
			set;
		}

		/// <summary>
		/// May be null when no list was sent; all boolean flags default to false when absent.
		/// </summary>
		[DataMember()]
		public List<DiffNetgroupItem> ConflictClients
		{
			get;
			set;
		}

		[DataMember()]
		public bool IsAppCtrlTurnOffByGuardSettings
		{
			get;
			set;
		}

		[DataMember()]
		public bool IsUncPathsTurnedOffByGuardSettings
		{
			get;
			set;
		}

		[DataMember()]
		public bool ModeConflict
		{
			get;
			set;
		}

		[DataMember()]
		public AppCtrlSettings Settings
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
