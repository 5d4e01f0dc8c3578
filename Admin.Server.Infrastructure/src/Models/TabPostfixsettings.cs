namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table postfixsettings
     */
	public static class TabPostfixsettings
	{
		/// <summary>
		/// Mark, 0, is the action an unset value selects.
		/// </summary>
		[System.Serializable]
		public enum AntiSpamAction
		{
			Mark = 0,
			Block = 1,

			// Other names for the members above
			Infect = Mark,
		}

		[System.Serializable]
		public enum AntiVirusAction
		{
			RemoveInfected = 0,
			Quarantine = 1,
			Notify = 2
		}
	}
}
