namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table login
     */
	public static class TabLogin
	{
		/// <summary>
		/// Rights rise with the number: Read 0, ReadWrite 1, ReadWriteBackup 2.
		/// </summary>
		[System.Serializable]
		public enum Access
		{
			Read = 0,
			ReadWrite = 1,
			ReadWriteBackup = 2,

			// Other names for the members above
			ReadOnly = Read,
			Modify = ReadWrite,
			Write = ReadWrite,
			AddClients = ReadWrite,
			FullAccess = ReadWriteBackup,
			ReadWrittenBackup = ReadWriteBackup,

			None = -1,
			NoAccess = None,
			Local = 3,
		}

		[System.Serializable]
		public enum LoginType
		{
			WinUser = 1,
			WinGroup = 2,
			MmsUser = 3,
			Wmi = 4,

			// Other names for the members above
			Windowsaccount = WinUser,
			Windowsgroupaccount = WinGroup,
			Mmsaccount = MmsUser,

			BuiltIn = 0,
		}
	}
}
