namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table clientdevice
     */
	public static class TabClientdevice
	{
		/// <summary>
		/// DenyRead and DenyWrite are single bits, and DenyBoth is their sum, 3.
		/// </summary>
		[System.Serializable]
		public enum Access
		{
			AllowAll = 0,   // no denies
			DenyRead = 1,   // still possible to write to drive
			DenyWrite = 2,  // still possible to read from drive
			DenyBoth = 3,   // deny read and write

			// Other names for the members above
			NONE = AllowAll,
			READ = DenyWrite,
		}
	}
}
