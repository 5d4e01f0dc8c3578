using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
	[Serializable]
	public enum WindowsInstallPackageType
	{
		/// <summary>
		/// The values are implicit: WindowsLightAgent is 0 and so the default.
		/// </summary>
		WindowsLightAgent,
		WindowsFullAgent,

		// Other names for the members above
		Agent = WindowsLightAgent,
		Client = WindowsFullAgent,
	}
}
