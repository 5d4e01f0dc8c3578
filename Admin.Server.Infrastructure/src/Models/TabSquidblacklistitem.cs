namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table squidblacklistitem
     */
	public static class TabSquidblacklistitem
	{
		/// <summary>
		/// The server's codes, passed through as ints; no file names one.
		/// </summary>
		[System.Serializable]
		public enum Type
		{
		}
	}
}
