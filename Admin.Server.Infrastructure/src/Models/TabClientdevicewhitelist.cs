namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table clientdevicewhitelist
     */
	public static class TabClientdevicewhitelist
	{
		[System.Flags]
		[System.Serializable]
		public enum Flags
		{
			/// <summary>
			/// Bits 0 and 1 (mask 3) hold the access mode, with 0 for read-write. Enabled is bit 2,
			/// outside that field.
			/// </summary>
			AccessMask = 3 << 0,
			AccessReadWrite = 0,
			AccessDenied = 1 << 0,
			AccessRead = 1 << 1,
			Enabled = 1 << 2,
		}

		[System.Serializable]
		public enum Type
		{
			Unknown = 0,
			HardwareID = 1,
			VolumeID = 2,
		}
	}
}
