namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table serverlog
     */
	public static class TabServerlog
	{
		[System.Serializable]
		public enum LogType
		{
			None = 0,
			ltInfo = 1,
			ltError = 2,
		}

		/// <summary>
		/// Client and agent sources from 1, servers and devices from 100.
		/// </summary>
		[System.Serializable]
		public enum Source
		{
			General = 0,
			Client = 1,
			WindowsClient = 2,
			WindowsLightAgent = 3,
			LinuxClient = 4,
			LinuxLightAgent = 5,
			MacClient = 6,
			RemoteScanWindowsAgent = 7,
			ExchangeServer = 100,
			SecondaryServer = 101,
			SubnetSensor = 102,
			MobileDevice = 103,
		}

		[System.Serializable]
		public enum State
		{
			None = 0,
			NoGroupFound = 1,
			DbOk = 2,
			DbPaused = 3,
			DbInSingleUserMode = 4,
			DbError = 5,
		}
	}
}
