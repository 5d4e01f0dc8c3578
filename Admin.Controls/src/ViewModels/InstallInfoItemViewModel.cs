using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabInstallinfo;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Turns one installation record into display text for a list or grid: StatusText maps the
    /// record's status, and for dynamic errors its component and error code, to a resource string,
    /// and TypeText names the kind of installation. Both are computed again on every read from the
    /// held item.
    /// </summary>
    public class InstallInfoItemViewModel : ViewModel
    {
        /// <summary>
        /// The record being shown. The private setter is only called from the constructor, so each
        /// view model stays bound to one item for its lifetime.
        /// </summary>
        public InstallInfoItem Item { get; private set; }

        /// <summary>
        /// The item must not be null, because both text properties dereference Item without a check
        /// and would throw a NullReferenceException.
        /// </summary>
        public InstallInfoItemViewModel(InstallInfoItem item)
        {
            Item = item;
        }

        /// <summary>
        /// Win32Exception built from an integer code looks up the operating system's message text
        /// for that Win32 error, so the result depends on the system language and is a generic
        /// "unknown error" style text for codes the system does not know.
        /// </summary>
        private static string Win32ErrorCodeToString(int win32ErrorCode) => new Win32Exception(win32ErrorCode).Message;

        /// <summary>
        /// Status text for the item, built by one switch over Item.Status. Most statuses map
        /// straight to a fixed resource key. IErrDynError also looks at Component and ErrorCode,
        /// and three success statuses also depend on Authorized.
        /// </summary>
        public string StatusText
        {
            get
            {
                switch (Item.Status)
                {
                    case InstallStatus.Wait: return ResHelper<Res>.Get("InstallResult.InstStatusWait");
                    case InstallStatus.Progress: return ResHelper<Res>.Get("InstallResult.InstStatusProgress");
                    case InstallStatus.Error: return ResHelper<Res>.Get("InstallResult.INST_ERROR");
                    case InstallStatus.IErrAuthenticationFailed: return ResHelper<Res>.Get("InstallResult.INST_ERR_AUTHENTICATION_FAILED");
                    case InstallStatus.IErrAvkClientExists: return ResHelper<Res>.Get("InstallResult.INST_ERR_AVK_CLIENT_EXISTS");
                    case InstallStatus.IErrCopyFiles: return ResHelper<Res>.Get("InstallResult.INST_ERR_COPY_FILES");
                    case InstallStatus.IErrCsFirewallAllreadyInstalled: return ResHelper<Res>.Get("InstallResult.INST_ERR_CS_FIREWALL_ALLREADY_INSTALLED");
                    case InstallStatus.IErrCsFirewallNoClientInstall: return ResHelper<Res>.Get("InstallResult.INST_ERR_CS_FIREWALL_NO_CLIENT_INSTALL");
                    case InstallStatus.IErrCsOsServer: return ResHelper<Res>.Get("InstallResult.INST_ERR_CS_OS_SERVER");
                    case InstallStatus.IErrFileNotFound: return ResHelper<Res>.Get("InstallResult.INST_ERR_FILE_NOT_FOUND");
                    case InstallStatus.IErrFilesInUse: return ResHelper<Res>.Get("InstallResult.INST_ERR_FILES_IN_USE");
                    case InstallStatus.IErrForceWinNtReboot: return ResHelper<Res>.Get("InstallResult.INST_ERR_NO_REBOOT_AFTER_UNINST");
                    case InstallStatus.IErrHostNotFound: return ResHelper<Res>.Get("InstallResult.INST_ERR_HOST_NOT_FOUND");
                    case InstallStatus.IErrInstallPath: return ResHelper<Res>.Get("InstallResult.INST_ERR_INSTALL_PATH");
                    case InstallStatus.IErrWinNtNotSupported: return ResHelper<Res>.Get("InstallResult.INST_ERR_WINNT_NOT_SUPPORTED");
                    case InstallStatus.IErrIntern: return ResHelper<Res>.Get("InstallResult.INST_ERR_INTERN_ERROR");
                    case InstallStatus.IErrNoAccess: return ResHelper<Res>.Get("InstallResult.INST_ERR_NO_ACCESS");
                    case InstallStatus.IErrNotClientConnected: return ResHelper<Res>.Get("InstallResult.INST_ERR_NOT_CLINET_CONNECTED");
                    case InstallStatus.IErrReadSystemInfoFromClientReg: return ResHelper<Res>.Get("InstallResult.INST_ERR_READ_SYSTEM_INFO_FROM_CLIENT_REG");
                    case InstallStatus.IErrSetClientRegestrien: return ResHelper<Res>.Get("InstallResult.INST_ERR_SET_CLIENT_REGISTRY");
                    case InstallStatus.IErrThisMustBeNT: return ResHelper<Res>.Get("InstallResult.INST_ERR_THIS_MUST_BE_NT");
                    case InstallStatus.IErrWin95NotSupported: return ResHelper<Res>.Get("InstallResult.INST_ERR_WIN95_NOT_SUPPORTED");
                    case InstallStatus.SuccessUpdateServerName: return ResHelper<Res>.Get("InstallResult.INST_SUCCESS_UPDATE_SERVER_NAME");
                    case InstallStatus.SuccessWinIni: return ResHelper<Res>.Get("InstallResult.INST_SUCCESS_WIN_INI");
                    case InstallStatus.SuccessRemoteNeedReboot: return ResHelper<Res>.Get("InstallResult.INST_SUCCESS_REMOTE_NEED_REBOOT");
                    case InstallStatus.InstallUac: return ResHelper<Res>.Get("InstallResult.INST_ERR_UAC");
                    // Dynamic errors are resolved through a chain of checks that fall through to
                    // each other. Task, Snapin or Msi with a defined SetupErrors code is tried
                    // first, then MsiB2B with a defined DCErrors code, then B2BInstaller with any
                    // code. Next comes a generic message naming component and code, and finally a
                    // message naming only the install type.
                    case InstallStatus.IErrDynError:
                        // If the component matches but the code is null or not a SetupErrors
                        // value, no text is returned here, and control drops to the later checks.
                        // Since the component is none of MsiB2B or B2BInstaller, it ends at the
                        // component-and-code fallback.
                        if (Item.Component == ErrorFacility.Task || Item.Component == ErrorFacility.Snapin || Item.Component == ErrorFacility.Msi)
                        {
                            // The HasValue test comes first so that only a real integer, not a
                            // null, is boxed and passed to Enum.IsDefined. This check also
                            // guarantees the cast in the switch below yields a named SetupErrors
                            // member.
                            if (Item.ErrorCode.HasValue && Enum.IsDefined(typeof(SetupErrors), Item.ErrorCode))
                            {
                                // Several setup errors share one message. The three install-phase
                                // errors share the init message, and NoAccess and
                                // OpenTargetService share the no-access message.
                                switch ((SetupErrors)Item.ErrorCode)
                                {
                                    case SetupErrors.InitializeInstall:
                                    case SetupErrors.RemoveInstall:
                                    case SetupErrors.RunInstall:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_init");
                                    case SetupErrors.ConnectTarget:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_NO_CONNECTION_TO_TARGET");
                                    case SetupErrors.ConnectRegistry:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_CONNECT_REGISTRY");
                                    case SetupErrors.NoAccess:
                                    case SetupErrors.OpenTargetService:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_no_access");
                                    case SetupErrors.ConfigMms:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_config_mms");
                                    case SetupErrors.CopyFiles:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_copy_files");
                                    case SetupErrors.DotNetVersion:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_dotnet_version");
                                    case SetupErrors.GdmmsAlreadyInstalled:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_gdmms_is_installed");
                                    case SetupErrors.WinNtOnly:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_this_must_be_nt");
                                    case SetupErrors.Reboot2Install:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_reboot_2_install");
                                    // A success code reported through the dynamic-error path is
                                    // shown as the in-progress text rather than as a finished
                                    // installation.
                                    case SetupErrors.Success:
                                        return ResHelper<Res>.Get("InstallResult.InstStatusProgress");
                                    case SetupErrors.InValidCredentials:
                                        return ResHelper<Res>.Get("InstallResult.INST_ERR_AUTHENTICATION_FAILED");
                                    case SetupErrors.InValidUsername:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_InvalidUsername");
                                    case SetupErrors.InValidCreateService:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_CantCreateSetupSvc");
                                    case SetupErrors.InValidStartService:
                                        return ResHelper<Res>.Get("InstallServerDialog.msgError_mms_inst_err_CantStartSetupSvc");
                                    // Reached only by SetupErrors members that are defined but not
                                    // listed above. The unknown-error template receives the
                                    // component as argument 0 and the raw code as argument 1.
                                    default:
                                        return string.Format(ResHelper<Res>.Get("InstallResult.UnknownError"), Item.Component, Item.ErrorCode);
                                }
                            }
                        }
                        // Same pattern for the MsiB2B component, but checked against DCErrors.
                        // Codes outside that enum, or a null code, skip this block and reach the
                        // generic fallback further down.
                        if (Item.Component == ErrorFacility.MsiB2B && Item.ErrorCode.HasValue && Enum.IsDefined(typeof(DCErrors), Item.ErrorCode))
                        {
                            switch ((DCErrors)Item.ErrorCode.Value)
                            {
                                case DCErrors.ErrorRequireDomainAdmin:
                                    return ResHelper<Res>.Get("InstallResult.ErrorRequireDomainAdmin");
                                case DCErrors.ErrorCannotCreateSqlUser:
                                    return ResHelper<Res>.Get("InstallResult.ErrorCannotCreateSqlUser");
                                case DCErrors.ErrorCannotDisableExpirePolicy:
                                    return ResHelper<Res>.Get("InstallResult.ErrorCannotDisableExpirePolicy");
                                case DCErrors.Success:
                                    return ResHelper<Res>.Get("InstallResult.InstStatusProgress");
                                default:
                                    return string.Format(ResHelper<Res>.Get("InstallResult.UnknownError"), Item.Component, Item.ErrorCode);
                            }
                        }
                        // Any non-null code from this component is treated as a Win32 error code
                        // and shown with the system message text. A null code falls through to the
                        // final fallback, because the component-and-code check below also needs a
                        // code.
                        if (Item.Component == ErrorFacility.B2BInstaller)
                        {
                            if (Item.ErrorCode != null)
                            {
                                // For a code of 5, the string is the system message for error 5,
                                // followed by " (5)". That combined string fills the single
                                // placeholder of the B2BInstaller template.
                                var winError = Win32ErrorCodeToString(Item.ErrorCode.Value) + " (" + Item.ErrorCode.Value.ToString() + ")";
                                return string.Format(ResHelper<Res>.Get("InstallResult.B2BInstallerWinError"), winError);
                            }
                        }
                        // Catches any remaining component that has a code, including codes not
                        // defined in the enums checked above.
                        if (Item.Component != null && Item.ErrorCode != null)
                            return string.Format(ResHelper<Res>.Get("InstallResult.UnknownError"), Item.Component, Item.ErrorCode);
                        // Used when the component or the code is null, so the message can only say
                        // which kind of installation failed.
                        return string.Format(ResHelper<Res>.Get("InstallResult.Error"), GetInstallTypeAsString(Item.InstallType));
                    // Both login failure statuses share one common login error text.
                    case InstallStatus.IErrNtLogin:
                    case InstallStatus.IErrInvalidCredentials:
                        return ResHelper<Res>.Get("Common.LoginError");
                    // For this status and the next two, an install that is complete but not yet
                    // authorized shows the not-yet-authorized text instead of the success message.
                    case InstallStatus.InstallSuccess:
                        return Item.Authorized
                            ? ResHelper<Res>.Get("InstallServerDialog.msgInstallSuccess")
                            : ResHelper<Res>.Get("Common.NotYetAuthorized");
                    case InstallStatus.SuccessSelfactivation:
                        return Item.Authorized
                            ? ResHelper<Res>.Get("InstallResult.INST_SUCCESS_SELF_ACTIVATION")
                            : ResHelper<Res>.Get("Common.NotYetAuthorized");
                    case InstallStatus.AlreadyInstalled:
                        return Item.Authorized
                            ? ResHelper<Res>.Get("InstallServerDialog.msgInstallAlreadyInstalled")
                            : ResHelper<Res>.Get("Common.NotYetAuthorized");
                    case InstallStatus.Unistalled:
                        return ResHelper<Res>.Get("Common.UnInstalled");
                    case InstallStatus.WaitTimeout:
                        return ResHelper<Res>.Get("InstallServerDialog.msgError_Timeout");
                    case InstallStatus.InstallingMsi:
                        return ResHelper<Res>.Get("InstallResult.InstallingMSI");
                    case InstallStatus.InstallingNetFx2:
                        return ResHelper<Res>.Get("InstallResult.InstallingNetFx2");
                    case InstallStatus.InstallingNetFx4:
                        return ResHelper<Res>.Get("InstallResult.InstallingNetFx4");
                    case InstallStatus.InstallingSql:
                        return ResHelper<Res>.Get("InstallResult.InstallingSQL");
                    case InstallStatus.InstallServiceStarted:
                        return ResHelper<Res>.Get("InstallResult.InstallServiceStarted");
                    case InstallStatus.Rebooting: return ResHelper<Res>.Get("InstallResult.Rebooting");
                    case InstallStatus.WaitingForReboot: return ResHelper<Res>.Get("InstallResult.WaitingForReboot");
                    // Repository and prerequisite downloads are not told apart in the UI and both
                    // show the prerequisite download text.
                    case InstallStatus.DownloadRepository:
                    case InstallStatus.DownloadPrerequisites:
                        return ResHelper<Res>.Get("InstallResult.DownloadingPrereq");
                    case InstallStatus.Extracting:
                        return ResHelper<Res>.Get("InstallResult.Extracting");
                    case InstallStatus.InstallationOngoing:
                        return ResHelper<Res>.Get("InstallResult.InstallationOngoing");
                    case InstallStatus.PrepareInstallation:
                        return ResHelper<Res>.Get("InstallResult.PrepareInstallation");
                    case InstallStatus.InstallServiceFailed:
                        return ResHelper<Res>.Get("InstallResult.ErrorServiceShutdown");
                    case InstallStatus.InstallRequirementCheckFailed:
                        return ResHelper<Res>.Get("InstallResult.ErrorSystemRequirements");
                    case InstallStatus.InstallRepositoryError:
                        return ResHelper<Res>.Get("InstallResult.ErrorLinuxRepoMissing");
                    case InstallStatus.InstallLiMaAuthenticationFailed:
                        return ResHelper<Res>.Get("InstallResult.ErrorLiMaAuthenticationFailed");
                    case InstallStatus.InstallLicenceAgreementFailed:
                        return ResHelper<Res>.Get("InstallResult.ErrorNoValidUpdateLogin");
                    // Statuses without their own case are formatted into the unknown-status
                    // template with the enum value as argument 0. That value is the member name,
                    // or the number if the value is undefined.
                    default:
                        return string.Format(ResHelper<Res>.Get("InstallResult.INST_SUCCESS_Unknown"), Item.Status);
                }
            }
        }

        /// <summary>
        /// Maps an install type to its display name. This backs TypeText and the last dynamic-error
        /// fallback, so both show the same wording for a given type.
        /// </summary>
        private string GetInstallTypeAsString(InstallType installType)
        {
            switch (installType)
            {
                case InstallType.ClientSecurity: return ResHelper<Res>.Get("ClientInstall.InstTypeClientSecurity");
                case InstallType.WindowsLightAgent: return ResHelper<Res>.Get("ClientInstall.InstTypeWindowsLightAgent");
                case InstallType.SubNet: return ResHelper<Res>.Get("ClientInstall.InstTypeSubnet");
                case InstallType.LinuxClient: return ResHelper<Res>.Get("ClientInstall.InstTypeLinuxClient");
                case InstallType.LinuxLightAgent: return ResHelper<Res>.Get("ClientInstall.InstTypeLinuxLightAgent");
                case InstallType.ExchangePlugIn: return ResHelper<Res>.Get("ClientInstall.InstTypeExchangePlugin");
                case InstallType.MacClient: return ResHelper<Res>.Get("ClientInstall.InstTypeMacClient");
                case InstallType.RemoteScanServer: return ResHelper<Res>.Get("ClientInstall.InstTypeRemoteScanServer");
                // Install types without a case here, including any added to the enum later, are
                // shown as the common unknown text.
                default: return ResHelper<Res>.Get("Common.Unknown");
            }
        }

        /// <summary>
        /// Read-only display name of the item's install type, computed again from Item on every
        /// read.
        /// </summary>
        public string TypeText => GetInstallTypeAsString(Item.InstallType);
 }
}
