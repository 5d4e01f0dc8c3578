/*
 * Patch states a client reports per patch in the ppxclientpatchstate table, with alias names.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table ppxclientpatchstate
     */
	public static class TabPpxclientpatchstate
	{
		[System.Serializable]
		public enum State
		{
			Unknown = 0,
			DetectInProgress = 1,
			DeployInProgress = 2,
			UninstallInProgress = 3,
			NotApplicable = 4,
			PatchedNeedsReboot = 5,
			Patched = 6,
			UninstalledNeedsReboot = 7,
			NotPatched = 8,

			// Other names for the members above
			Detecting = DetectInProgress,
			Installing = DeployInProgress,
			Uninstalling = UninstallInProgress,
			NA = NotApplicable,
			InstalledNeedsReboot = PatchedNeedsReboot,
			Installed = Patched,
			DeInstalledNeedsReboot = UninstalledNeedsReboot,
			NotInstalled = NotPatched,
			None = Unknown,
			/// <summary>
			/// These aliases reuse existing numbers. Scheduled, Waiting and Pending are the three
			/// in-progress states 1 to 3, Finished equals Patched (6), and Failed equals NotPatched
			/// (8).
			/// </summary>
			Scheduled = DetectInProgress,
			Waiting = DeployInProgress,
			Pending = UninstallInProgress,
			Finished = Patched,
			Failed = NotPatched,
		}
	}
}
