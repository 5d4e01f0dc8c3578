/*
 * Bit flags for password-protected areas; for example, Firewall|Quarantine gives 0x12, and zero
 * has no name.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
	[Serializable]
	[Flags]
	public enum AgentUiPasswordProtectedOptions
	{
		Generic							= 0x0001,
		Firewall						= 0x0002,
		SigUpdate						= 0x0004,
		Monitor							= 0x0008,
		Quarantine						= 0x0010,
		PatchManagement					= 0x0020,
	}
}
