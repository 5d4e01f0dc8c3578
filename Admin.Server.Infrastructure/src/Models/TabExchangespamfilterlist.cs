namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table exchangespamfilterlist
     */
	public static class TabExchangespamfilterlist
	{
		/// <summary>
		/// Starts at 1, so an unset 0 matches neither list.
		/// </summary>
		[System.Serializable]
		public enum ListType
		{
			Whitelist = 1,
			Blacklist = 2,
		}
	}
}
