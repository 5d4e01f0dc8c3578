namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table clientuser
     */
	public static class TabClientuser
	{
		/// <summary>
		/// Separate from TabClient.SettingsChangedFlags: here LocalScan is bit 1, there it is bit
		/// 13.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum SettingsChangedFlags
		{
			None = 0,
			General = 1 << 0,
			LocalScan = 1 << 1,
		}
	}
}
