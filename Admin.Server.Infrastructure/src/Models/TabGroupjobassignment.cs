namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table groupjobassignment
     */
	public static class TabGroupjobassignment
	{
		/// <summary>
		/// Unknown, 0, is the value of an unset field.
		/// </summary>
		[System.Serializable]
		public enum JobType
		{
			Unknown = 0,
			Backup = 1,
			DetectJob = 2,
			DeployJob = 3,
		}
	}
}
