namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table exchangefilteraction
     */
	public static class TabExchangefilteraction
	{
		[System.Serializable]
		public enum ActionType
		{
			Receive = 0,
			Quarantine = 1,
			DeleteOrReject = 2,
			MoveToJunkFolder = 3,

			// Other names for the members above
			agBlock = DeleteOrReject,
		}

		/// <summary>
		/// Ordered from None (0) to High (3), so the codes compare numerically by level.
		/// </summary>
		[System.Serializable]
		public enum SuspicionLevel
		{
			None = 0,
			Low = 1,
			Medium = 2,
			High = 3,
		}
	}
}
