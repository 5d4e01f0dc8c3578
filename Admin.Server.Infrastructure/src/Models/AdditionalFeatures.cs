/*
 * Flags enum of optional features whose values combine by OR; for example, Samba|Squid is 0x05.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    [Serializable]
	[Flags]
	public enum AdditionalFeatures
	{
		None					= 0,
		Samba					= 0x01,
		Postfix					= 0x02,
		Squid					= 0x04,
	}	
}
