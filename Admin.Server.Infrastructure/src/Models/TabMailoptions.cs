namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table mailoptions
     */
	public static class TabMailoptions
	{
		/// <summary>
		/// None, 0, is also the value of an unset field.
		/// </summary>
		[System.Serializable]
		public enum SmtpAuthMode
		{
			None = 0,
			SmtpAuth = 1,
			SmtpAfterPop3 = 2,
		}
	}
}
