/*
 * Holds the integer codes stored in the installinfo table as nested enums: domain-controller and
 * SQL setup results, the facility an error came from, install progress and error statuses, install
 * kinds and setup errors. Nothing here computes anything; the numbers are what persist, so each
 * member's value matters more than its name or its position. Many members are second names for an
 * earlier code, so any of them reads and writes the same number, and Enum.ToString on such a value
 * returns one of its names with no guaranteed choice.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table installinfo
     */
	public static class TabInstallinfo
	{
		/// <summary>
		/// Members after SUCCESS are numbered implicitly. IS_RUNNING_ON_DC is 1, SQL_SETUP_TIMEOUT
		/// is 11 and SQL_SETUP_FAILED_MISSING_REQUIREMENTS is 16. Inserting a member shifts every
		/// later stored code.
		/// </summary>
		[System.Serializable]
		public enum DCErrors
		{
			/// <summary>
			/// The blank line before the SQL group does not restart the count, so each implicit
			/// member keeps adding one: SQL_SETUP_FAILED is 12, SQL_SETUP_FAILED_REBOOT_REQUIRED 13
			/// and SQL_SETUP_FAILED_ENABLING_NETFX3 15.
			/// </summary>
			SUCCESS = 0,
			IS_RUNNING_ON_DC,
			NOT_IMPLEMENTED,
			REQUIRE_DOMAINADMIN,
			CANNOT_GENERATE_ACCOUNTNAME,
			CANNOT_REMOVE_ALREADY_EXISTING_USER,
			CANNOT_GENERATE_PASSWORD,
			CANNOT_CREATE_NEW_ACCOUNT,
			CANNOT_DISABLE_PWD_EXPIRE_POLICY,
			CANNOT_ADD_USER_TO_GROUP,
			CANNOT_GET_SYSTEMACCOUNT_NAME,

			SQL_SETUP_TIMEOUT,
			SQL_SETUP_FAILED,
			SQL_SETUP_FAILED_REBOOT_REQUIRED,
			SQL_SETUP_SUCCEEDED_REBOOT_REQUIRED,
			SQL_SETUP_FAILED_ENABLING_NETFX3,
			SQL_SETUP_FAILED_MISSING_REQUIREMENTS,

			// Other names for the members above
			Success = SUCCESS,
			/// <summary>
			/// Each alias here has an initializer, so it adds no number of its own:
			/// ErrorRequireDomainAdmin is 3, ErrorCannotCreateSqlUser 7 and
			/// ErrorCannotDisableExpirePolicy 8. An alias appended without an initializer would
			/// take 9, the code of CANNOT_ADD_USER_TO_GROUP.
			/// </summary>
			ErrorRequireDomainAdmin = REQUIRE_DOMAINADMIN,
			ErrorCannotCreateSqlUser = CANNOT_CREATE_NEW_ACCOUNT,
			ErrorCannotDisableExpirePolicy = CANNOT_DISABLE_PWD_EXPIRE_POLICY,
		}

		[System.Serializable]
		public enum ErrorFacility
		{
			/// <summary>
			/// Codes 1 to 11 run without gaps, and 0 names no facility.
			/// </summary>
			Unknown = 0,
			SetupMMS = 1,
			SetupSVC = 2,
			NetFx2 = 3,
			NetFx4 = 4,
			MSIInstaller = 5,
			DCInstaller = 6,
			SQLServer = 7,
			SetupEngine = 8,
			B2BInstaller = 9,
			LiMaInstaller = 10,
			B2BInstallerWinError = 11,

			// Other names for the members above
			Snapin = SetupMMS,
			Task = SetupSVC,
			Msi = MSIInstaller,
			/// <summary>
			/// MsiB2B is 6, the DCInstaller code, while Msi is 5, the MSIInstaller code.
			/// </summary>
			MsiB2B = DCInstaller,
		}


		/// <summary>
		/// Codes have gaps and are stored, so a new status needs an unused number rather than a
		/// renumbering. 100 to 141 cover setup progress and its errors.
		/// </summary>
		[System.Serializable]
		public enum InstallStatus
		{
			Success = 0,   // install: all ok
			SuccessRemoteNeedsReboot = 3,   // remote install successful, after reboot client is ready

			SuccessSelfActivation = 4,
			SuccessAlreadyInstalled = 5,

			WrongPassword = 10,
			InstallPath = 12,
			NoAccess = 13,
			UserModeUAC = 14,
			CopyFiles = 16,
			ThisMustBeNt = 17,
			AvkClientExists = 19,

			ReadSystemInfoFromClientReg = 22,
			SetClientRegistry = 23,

			FilesInUse = 28,
			NoRebootAfterUninst = 29,
			Win95NotSupported = 30,
			NeedIe5 = 31,
			WinntNotSupported = 35,

			InternError = 40,
			FileNotFound = 42,

			NotClientConnected = 44,
			HostNotFound = 46,

			AuthenticationFailed = 48,

			CsFirewallNoClientInstall = 50,
			CsFirewallAllreadyInstalled = 51,

			CsOsServer = 52,

			ProcessingError = 53,
			TimeoutError = 54,

			/// <summary>
			/// Pending, Wait and sisPlanned all mean 55, and Started and Progress mean 56, so
			/// compare these statuses by value rather than by formatted name.
			/// </summary>
			Pending = 55,
			Started = 56,
			Aborted = 57,

			SuccessWinIni = 80,
			SuccessUpdateServerName = 81,

			Uninstalled = 91,

			InstallStarted = 100,
			InstallServiceStarted = 101,
			InstallingNetFx2 = 102,
			InstallingNetFx4 = 103,
			InstallingMSI = 104,
			InstallingSQL = 105,
			WaitingForReboot = 110,
			Rebooting = 111,

			InstallAborted = 120,
			InstallError = 121,

			Extracting = 122,
			Updating = 123,
			DownloadingPrereq = 124,

			InitSetupEngine = 130,
			DownloadingSetupFiles = 131,

			StartingSecondaryService = 132,
			StartSetupEngine = 133,
			LoginError = 134,
			PrepareInstallation = 135,
			InstallationOngoing = 136,

			ErrorServiceShutdown = 137,
			ErrorSystemRequirements = 138,
			ErrorLinuxRepoMissing = 139,
			ErrorLiMaAuthenticationFailed = 140,
			ErrorNoValidUpdateLogin = 141,

			// Other names for the members above
			InstallSuccess = Success,
			SuccessRemoteNeedReboot = SuccessRemoteNeedsReboot,
			SuccessSelfactivation = SuccessSelfActivation,
			AlreadyInstalled = SuccessAlreadyInstalled,
			IErrInvalidCredentials = WrongPassword,
			IErrInstallPath = InstallPath,
			IErrNoAccess = NoAccess,
			InstallUac = UserModeUAC,
			IErrCopyFiles = CopyFiles,
			IErrThisMustBeNT = ThisMustBeNt,
			IErrAvkClientExists = AvkClientExists,
			IErrReadSystemInfoFromClientReg = ReadSystemInfoFromClientReg,
			IErrSetClientRegestrien = SetClientRegistry,
			IErrFilesInUse = FilesInUse,
			IErrForceWinNtReboot = NoRebootAfterUninst,
			IErrWin95NotSupported = Win95NotSupported,
			IErrWinNtNotSupported = WinntNotSupported,
			IErrIntern = InternError,
			IErrFileNotFound = FileNotFound,
			IErrNotClientConnected = NotClientConnected,
			/// <summary>
			/// sisNoConnection shares 44 with NotClientConnected and IErrNotClientConnected.
			/// </summary>
			sisNoConnection = NotClientConnected,
			IErrHostNotFound = HostNotFound,
			IErrAuthenticationFailed = AuthenticationFailed,
			IErrCsFirewallNoClientInstall = CsFirewallNoClientInstall,
			IErrCsFirewallAllreadyInstalled = CsFirewallAllreadyInstalled,
			IErrCsOsServer = CsOsServer,
			IErrDynError = ProcessingError,
			WaitTimeout = TimeoutError,
			Wait = Pending,
			sisPlanned = Pending,
			Progress = Started,
			sisTerminated = Aborted,
			Unistalled = Uninstalled,
			sisUninstall = Uninstalled,
			InstallingMsi = InstallingMSI,
			InstallingSql = InstallingSQL,
			/// <summary>
			/// Error and sisFailed both resolve to InstallError, 121, not to InstallAborted, 120.
			/// </summary>
			Error = InstallError,
			sisFailed = InstallError,
			DownloadPrerequisites = DownloadingPrereq,
			DownloadRepository = DownloadingSetupFiles,
			IErrNtLogin = LoginError,
			InstallServiceFailed = ErrorServiceShutdown,
			InstallRequirementCheckFailed = ErrorSystemRequirements,
			InstallRepositoryError = ErrorLinuxRepoMissing,
			InstallLiMaAuthenticationFailed = ErrorLiMaAuthenticationFailed,
			InstallLicenceAgreementFailed = ErrorNoValidUpdateLogin,

			/// <summary>
			/// sisUserlogon is a code of its own, 150, above the 100 to 141 setup range, not an
			/// alias.
			/// </summary>
			sisUserlogon = 150,
		}

		/// <summary>
		/// Numbers 2, 5, 6, 8 and 13 are not assigned.
		/// </summary>
		[System.Serializable]
		public enum InstallType
		{
			AvClient = 0,
			SubNet = 1,
			LinuxClientFileServer = 3,
			LinuxClientWorkstation = 4,
			ExchangePlugin = 7,
			MacClient = 9,
			LinuxClient = 10,
			WindowsLightAgent = 11,
			LinuxLightAgent = 12,
			RemoteScanServer = 14,

			// Other names for the members above
			ClientSecurity = AvClient,
			/// <summary>
			/// Client, Server, Standard and sitNone all equal AvClient, 0, so the default value of
			/// the type carries each of these names.
			/// </summary>
			Client = AvClient,
			Server = AvClient,
			Standard = AvClient,
			sitNone = AvClient,
			SubnetServer = SubNet,
			ExchangePlugIn = ExchangePlugin,
			Mac = MacClient,
			Linux = LinuxClient,
			/// <summary>
			/// LightClient and LightServer both resolve to 11; there is no separate server code.
			/// </summary>
			LightClient = WindowsLightAgent,
			LightServer = WindowsLightAgent,

			/// <summary>
			/// These explicit codes continue from RemoteScanServer, 14, up to 22. A new member
			/// given a number already in use becomes an alias of that member.
			/// </summary>
			ServerAverproxy = 15,
			Mobile = 16,
			Simple = 17,
			sitWebGui = 18,
			sitUpdateClient = 19,
			sitRestoreClient = 20,
			sitRepairClient = 21,
			sitCheckEnvironment = 22,
		}

		/// <summary>
		/// Numbered implicitly from 0: BAD_PARAM is 1, InvalidUsername 16 and CantStartSetupSvc 18.
		/// Add new members only at the end.
		/// </summary>
		[System.Serializable]
		public enum SetupErrors
		{
			SUCCESS_INSTALL = 0,
			BAD_PARAM,
			INIT,
			CONNECT_REGISTRY,
			READ_SYSTEM_INFO_FROM_CLIENT_REG,
			INSTALL_PATH,
			COPY_FILES,
			MODIFY_CONFIG_FILES,
			CONFIG_MMS,
			DOTNET_VERSION,
			NO_ACCESS,
			THIS_MUST_BE_NT,
			GDMMS_IS_INSTALLED,
			REBOOT_2_INSTALL,
			IMPERSONATION_FAILED,
			NO_CONNECTION_TO_TARGET,
			InvalidUsername,
			CantCreateSetupSvc,
			CantStartSetupSvc,

			// Other names for the members above
			Success = SUCCESS_INSTALL,
			InitializeInstall = INIT,
			ConnectRegistry = CONNECT_REGISTRY,
			CopyFiles = COPY_FILES,
			ConfigMms = CONFIG_MMS,
			DotNetVersion = DOTNET_VERSION,
			NoAccess = NO_ACCESS,
			WinNtOnly = THIS_MUST_BE_NT,
			GdmmsAlreadyInstalled = GDMMS_IS_INSTALLED,
			Reboot2Install = REBOOT_2_INSTALL,
			/// <summary>
			/// InValidCredentials is 14, the IMPERSONATION_FAILED code.
			/// </summary>
			InValidCredentials = IMPERSONATION_FAILED,
			ConnectTarget = NO_CONNECTION_TO_TARGET,
			InValidUsername = InvalidUsername,
			InValidCreateService = CantCreateSetupSvc,
			InValidStartService = CantStartSetupSvc,

			/// <summary>
			/// RemoveInstall starts at 19, one past CantStartSetupSvc. Inserting a member in the
			/// implicit block above would move CantStartSetupSvc onto 19 as well, and the compiler
			/// accepts the clash, so two names would share one code.
			/// </summary>
			RemoveInstall = 19,
			RunInstall = 20,
			OpenTargetService = 21,
		}
	}
}
