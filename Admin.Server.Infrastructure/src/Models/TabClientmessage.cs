namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table clientmessage
     */
	public static class TabClientmessage
	{
		/// <summary>
		/// Generic, 0, is also the value of an unset field.
		/// </summary>
		[System.Serializable]
		public enum MessageType
		{
			Generic = 0,
			Allow = 1,
			Deny = 2,
			MESSAGE_TYPE_CHAT = Generic,

			Info = Allow,
			MessageAllow = Allow,
			Warn = Deny,
			MessageDeny = Deny,
		}
	}
}
