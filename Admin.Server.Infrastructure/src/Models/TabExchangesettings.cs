namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class defines all constants constants defined in table exchangesettings
     */
	public static class TabExchangesettings
	{
		[System.Flags]
		[System.Serializable]
		public enum BasicSettings
		{
			EnableProactiveScan = 1 << 0,
			DisableVSAPI = 1 << 1,
		}

		/// <summary>
		/// The "bit" numbers in the comments below count groups, not bit positions; group 1 starts
		/// at 1 &lt;&lt; 8.
		/// </summary>
		[System.Flags]
		[System.Serializable]
		public enum Capabilities
		{
			None = 0,

			// bit 0: Chameleon system
			RoleMailbox = 1 << 0,
			RoleClientAccess = 1 << 1,
			RoleUnifiedMessaging = 1 << 2,
			RoleHubTransport = 1 << 3,
			RoleEdge = 1 << 4,
			VsapiOnAccess = 1 << 5,
			VsapiProActive = 1 << 6,
			VsapiBackground = 1 << 7,
			// bit 1: eTargetAgent module
			EtaSmtpReceive = 1 << 8,
			EtaRouting = 1 << 9,
			EtaDelivery = 1 << 10,
			EtaStorage = 1 << 11,
			// bit 2: EWS for background scan + Realtime
			EwsOnDemand = 1 << 12,
			EwsBackground = 1 << 13,
			EwsNotification = 1 << 14,
			// bit 3: AntiSpam filter
			AntiSpam = 1 << 15,
			// bit 4: scan jobs
			SupportsExchangeScanJob = 1 << 16,
			/// <summary>
			/// 2 + 32 + 64 + 128 + 4096 = 4322.
			/// </summary>
			Default = Capabilities.RoleClientAccess | Capabilities.VsapiOnAccess | Capabilities.VsapiProActive | Capabilities.VsapiBackground |
					  Capabilities.EwsOnDemand
		}

		/// <summary>
		/// Same codes as TabClient.UpdateState, but without 7 and 8.
		/// </summary>
		[System.Serializable]
		public enum UpdateState
		{
			// Client is in some kind of invalid state
			Invalid = -1,

			// Just nothing going on
			None = 0,

			// Client got Update-Command -> this means is receiving files from server
			Get = 1,

			// Client has succesfully installed the patch
			Success = 2,

			// Everything that has to do with AV uninstall first set's this flag
			// sometimes the client isn't online / not reachable -> so we keep the state
			// to trigger another uninstall later...
			Uninstall = 3,

			// Client received uninstall-message and starts uninstalling
			DoUninstall = 4,

			// during fw-uninstall the fw has to be uninstalled before av can be uninstalled...
			UninstallFirewall = 5,

			// during fwupdate.inf after the av-client was uninstalled
			InstallFirewall = 6,

			// some errors
			ErrReadFilesFromServer = 100,
			ErrNoUpdateOnServer = 101,
			ErrWhileDoing = 102,
			ErrEngineUpdate = 200,
		}
	}
}
