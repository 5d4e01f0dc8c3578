/*
 * Netgroup node kinds, grouped by numeric range: servers from 1, agents from 100, groups from
 * 1000, and two MmsClient node types from 2000. The explicit values anchor each range, so adding a
 * member to one range leaves the values in the other ranges unchanged.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	[Serializable]
	public enum NetgroupType
	{
		Invalid,

		//########## manually managed entries ##########

		MainMms = 1,
		SecMms,
		SubMms,

		//clients
		UnknownAgent = 100,
		WindowsAgent,
		LinuxAgent,
		MacAgent,
		ExchangeAgent,
		RemoteScanServerAgent,
		LinuxLightAgent,
		/// <summary>
		/// Set explicitly to 108, so 107 is skipped after LinuxLightAgent.
		/// </summary>
		WindowsLightAgent = 108,
		AndroidAgent,

		//groups
		TenantRoot = 1000,
		MmsRoot,
		WindowsLimaRoot,
		WindowsLimaGroup,
		WindowsLimaADGroup,
		WindowsLimaLostAndFoundGroup,
		WindowsLimaSelfActivatedGroup,
		ExchangeRoot,
		AndroidRoot,
		AndroidGroup,
		AndroidSelfActivatedGroup,
		PostfixRoot,
		SquidRoot,
		RemoteScanServerGroup,
		MailProtection365Root,
		VoyagerMigration,
		ADASSIGNMENTGROUP = WindowsLimaADGroup,
		ADPERMANENTASSIGNMENT = 1040,

		#region required for MmsClients

		PostfixAgent = 2000, //special nodetype required for MmsClient
		SquidAgent = 2002, //special nodetype required for MmsClient

		#endregion required for MmsClients
	}
}
