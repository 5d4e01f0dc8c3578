namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table restorejob
     */
	public static class TabRestorejob
	{
		[System.Flags]
		[System.Serializable]
		public enum Options
		{
			None = 0,
			OverwriteOlderFiles = 1 << 0,
			CreateFolderStructure = 1 << 1,
			SkipFilesWithFolderInOldPath = 1 << 2,
			InformOfSpaceConflict = 1 << 3,
			OverwriteAdvForce = 1 << 4,
			OverwriteAdvSize = 1 << 5,
			OverwriteAdvTime = 1 << 6,
			OverwriteAdvTimeOlderOnly = 1 << 7,
		}

		/// <summary>
		/// Restorejob marks a job created as a restore job; Active and Canceled are set on top of it.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum Param
		{
			None = 0,
			Active = 1 << 0,
			Canceled = 1 << 1,
			Restorejob = 1 << 2,

			// Other names for the members above
			ABORT_CALLED = Canceled,
			Stop = Canceled,
			Default = Active | Restorejob,
		}

		/// <summary>
		/// Null, the value of a job that has not run yet, is Unknown.
		/// </summary>
		[System.Serializable]
		public enum Result
		{
			Unknown = 0,
			Null = Unknown,
			None = Unknown,
			Running = 1,
			Finished = 2,
			Canceled = 3,
			Failed = 4,
			Error = 5,

			// Other names for the members above
			Aborted = Canceled,
			ABORTED = Canceled,
			ABORTING = Canceled,
		}
	}
}
