namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table device
     */
	public static class TabDevice
	{
		/// <summary>
		/// Invalid is the highest code a device reports: 3 for bus type and 9 for device type.
		/// </summary>
		[System.Serializable]
		public enum BusType
		{
			Unknown = 0,
			USB = 1,
			Firewire = 2,
			Invalid = 3,
		}

		[System.Serializable]
		public enum Type
		{
			Unknown = 0,
			Floppy = 1,
			CDDVD = 2,
			Disk = 3,
			Camera = 4,
			Virtual = 5,
			WPD = 6,
			Wireless = 7,
			CDC = 8,
			Invalid = 9,

			// A class the device control page seeds for its access list; no device reports it
			Printer = 10,
		}
	}
}
