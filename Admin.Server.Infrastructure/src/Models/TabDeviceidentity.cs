namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table deviceidentity
     */
	public static class TabDeviceidentity
	{
		/// <summary>
		/// Initial, 0, is also the value of an unset field.
		/// </summary>
		[System.Serializable]
		public enum UnauthorizedReason
		{
			Initial = 0,
			Manually = 1,
			ForgottenAccessKey = 2,
			ForgottenAesKey = 3,

			// Other names for the members above
			RevokeAuthFlag = Manually,
			RegistryAccessKeyMissing = ForgottenAccessKey,
			RegistryAesKeyMissing = ForgottenAesKey,
		}
	}
}
