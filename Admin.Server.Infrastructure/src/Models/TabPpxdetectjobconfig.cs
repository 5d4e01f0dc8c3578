/*
 * Codes for the ppxdetectjobconfig table: how often a detect job runs, which patch attributes it
 * matches, and its trigger type.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table ppxdetectjobconfig
     */
	public static class TabPpxdetectjobconfig
	{
		[System.Serializable]
		public enum Interval
		{
			None = 0,
			Hourly = 1,
			Daily = 2,
			Weekly = 3,
			Monthly = 4,
			OnInternetConnection = 5,
			Once = 6,
			Immediately = 7,
		}

		/// <summary>
		/// Independent bits. A job matching vendor and security stores 1 | 16 = 17.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum MatchMask
		{
			MatchVendor = 1 << 0,
			MatchProduct = 1 << 1,
			MatchImpact = 1 << 2,
			MatchLanguage = 1 << 3,
			MatchSecurity = 1 << 4,
		}

		[System.Serializable]
		public enum Type
		{
			Timed = 0,
			PatchNew = 1,
			PatchCritical = 2,
		}
	}
}
