namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table reportschedule
     */
	public static class TabReportschedule
	{
		[System.Serializable]
		public enum Type
		{
			Never = 0,
			Once = 1,
			Daily = 2,
			Weekly = 3,
			Monthly = 4,
			Quarter = 5,
			Quarterly = Quarter,
			Semiannual = 6,
			HalfYearly = Semiannual,
			Yearly = 7,
		}
	}
}
