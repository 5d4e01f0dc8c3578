namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table mms
     */
	public static class TabMms
	{
		[System.Serializable]
		public enum ProgramUpdateState
		{
			None = 0,
			DoUpdate = 1,
			UpdateSuccess = 2,
			DoUninstall = 3,
			UninstallSuccess = 4,
			NotRegistered = 5,
			LicenseExpired = 6,
		}

		/// <summary>
		/// None is -1, so 0, the default value, already means MainMms.
		/// </summary>
		[System.Serializable]
		public enum ServerType
		{
			None = -1,
			MainMms = 0,
			SubnetMMS = 1,
			SecondaryMMS = 2
		}
	}
}
