using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
	[Serializable]
	public enum ProtectionTechnology
	{
		/// <summary>
		/// ExploitProtection is 0 and so the default value.
		/// </summary>
		ExploitProtection,
		AntiRansomware,

		// Other names for the members above
		Exploit = ExploitProtection,
		Ransomware = AntiRansomware,
	}
}
