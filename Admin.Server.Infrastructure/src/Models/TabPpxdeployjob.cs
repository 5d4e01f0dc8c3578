namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table ppxdeployjob
     */
	public static class TabPpxdeployjob
	{
		/// <summary>
		/// Success (0) and SuccessReboot (1) are successes, and 2 and 3 are errors.
		/// </summary>
		[System.Serializable]
		public enum Result
		{
			Success = 0,
			SuccessReboot = 1,
			Error = 2,
			ErrorNotApplicable = 3,
		}

		[System.Serializable]
		public enum State
		{
			Enabled = 0,
			Prepare = 1,
			Disabled = 2,
			Done = 3,

			// Other names for the members above
			ClientPreparesFinishing = Prepare,
			Aborted = Disabled,
			Finished = Done,
		}
	}
}
