namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table reportmoduleconfig
     */
	public static class TabReportmoduleconfig
	{
		/// <summary>
		/// The names are written into relative date strings such as "$$$Month_3$$$"; don't rename them.
		/// </summary>
		[System.Serializable]
		public enum Metric
		{
			Day = 0,
			Month = 1,
		}
	}
}
