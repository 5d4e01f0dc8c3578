namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table profilepolicy
     */
	public static class TabProfilepolicy
	{
		/// <summary>
		/// IsInactive is 0, the value of an unset field.
		/// </summary>
		[System.Serializable]
		public enum Active
		{
			IsInactive = 0,
			IsActive = 1
		}
	}
}
