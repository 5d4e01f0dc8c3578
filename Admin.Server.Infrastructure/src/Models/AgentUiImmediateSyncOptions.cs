/*
 * Bit flags for immediate sync areas; for example, Monitor|Mail gives 0x18, and no member stands
 * for zero.
 */
using System;


namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
	[Serializable]
	[Flags]
	public enum AgentUiImmediateSyncOptions
	{
		Generic							= 0x0001,
		Firewall						= 0x0002,
		Update							= 0x0004,
		Monitor							= 0x0008,
		Mail							= 0x0010,
		Spam							= 0x0020,
		Http							= 0x0040
	}
}
