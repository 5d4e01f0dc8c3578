namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table clientmoverule
     */
	public static class TabClientmoverule
	{
		[System.Flags]
		[System.Serializable]
		public enum ClientType
		{
			Workstation = 1 << 0,
			Server = 1 << 1,
			Laptop = 1 << 3,
			/// <summary>
			/// 1 + 2 + 8 = 11. Bit 2 (value 4) is not assigned.
			/// </summary>
			All = Workstation | Server | Laptop,

			// Operating systems
			Windows = 1 << 4,
			Linux = 1 << 5,
			MacOS = 1 << 6,
		}

		/// <summary>
		/// Starts at 1, so 0 has no name.
		/// </summary>
		[System.Serializable]
		public enum RuleType
		{
			Name = 1,
			IP = 2,
			Domain = 3,
			DefaultGateway = 4,
		}
	}
}
