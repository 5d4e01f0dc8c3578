namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table ppxdetectjob
     */
	public static class TabPpxdetectjob
	{
		[System.Serializable]
		public enum Result
		{
			Unknown = 0,
			Patched = 1,
			NotPatched = 2,
			NotApplicable = 3,
			Error = 4,

			// Other names for the members above
			NA = NotApplicable,

			Go = 5,
		}

		/// <summary>
		/// Unlike TabPpxdeployjob.State, Disabled is 1 and Done is 2 here.
		/// </summary>
		[System.Serializable]
		public enum State
		{
			Enabled = 0,
			Disabled = 1,
			Done = 2,

			// Other names for the members above
			RUNNING = Enabled,
			ABORTED = Disabled,
			TERMINATED = Done,
		}
	}
}
