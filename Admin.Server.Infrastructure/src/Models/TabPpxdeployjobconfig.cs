namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table ppxdeployjobconfig
     */
	public static class TabPpxdeployjobconfig
	{
		/// <summary>
		/// At, 0, is also the value of an unset option.
		/// </summary>
		[System.Serializable]
		public enum Option
		{
			At = 0,
			AtBoot = 1,
			AtLogin = 2,

			// Other names for the members above
			Default = At,
			Now = At,
		}
	}
}
