using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
	[Serializable]
	public enum DeleteFileType
	{
		/// <summary>
		/// Backup is 0 and so the default. Quarantine is 1.
		/// </summary>
		Backup,
		Quarantine,

		// Other names for the members above
		BackupFile = Backup,
		QuarantineFile = Quarantine,
	}
}
