/*
 * Turns the sender, state and error codes of a report entry into localized display text, fetching
 * each text by resource key through ResHelper<Res>.Get. Convert is the main entry point: it
 * switches on the sender first, then hands the state to GetState, GetExchangeState, GetError or
 * GetUpdateRebootReason depending on the sender group, and for some groups appends the error text
 * in parentheses. ConvertSender and ConvertSenderError produce the label for the sender itself.
 * The class has no fields, so calls can come in any order. Codes with no mapping become an
 * "unknown" text, most of them carrying the numeric code.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System;
    using Helpers;
    using static Server.Infrastructure.Models.TabReport;
    using Error = Server.Infrastructure.Models.TabReport.Error;
    using Res = Resources.Res;
    using Sender = Server.Infrastructure.Models.TabReport.Sender;
    using State = Server.Infrastructure.Models.TabReport.State;


    /// <summary>
    /// Each public method takes the raw enum values from a report entry and returns one display
    /// string; the private helpers exist only to serve Convert.
    /// </summary>
    public static class StateToLocalizedStringConverter
    {
        /// <summary>
        /// Maps a sender code to its label through a fixed table of resource keys. The key names do
        /// not always follow the member names: Bankguard reads Common.BankGuard and
        /// BehaviourMonitor reads Common.Sender_BehaviorBlocker. Adding a Sender member without a
        /// case here sends it to the quoted default.
        /// </summary>
        public static string ConvertSender(Sender sender)
        {
            switch (sender)
            {
                case Sender.BackgroundScan:
                    return ResHelper<Res>.Get("Common.Backgroundscan");
                case Sender.Bankguard:
                    return ResHelper<Res>.Get("Common.BankGuard");
                case Sender.KeyboardGuard:
                    return ResHelper<Res>.Get("Common.KeyboardGuard");
                case Sender.AppControl:
                    return ResHelper<Res>.Get("Common.ApplicationControl");
                case Sender.DevCtrl:
                    return ResHelper<Res>.Get("Common.DeviceControlView");
                case Sender.ContentCtrl:
                    return ResHelper<Res>.Get("Common.ContentControlView");
                case Sender.Scanner:
                    return ResHelper<Res>.Get("Common.Sender_Scanner");
                case Sender.Guard:
                    return ResHelper<Res>.Get("Common.Guard");
                case Sender.UpdatePatchMgmnt:
                    return ResHelper<Res>.Get("Common.UpdatePatchMgmnt");
                case Sender.Error:
                    return ResHelper<Res>.Get("Common.Sender_Error");
                case Sender.Mail:
                    return ResHelper<Res>.Get("Common.Sender_Mail");
                case Sender.Information:
                    return ResHelper<Res>.Get("Common.Information");
                case Sender.FirewallAttacks:
                    return ResHelper<Res>.Get("Common.FirewallAttacks");
                case Sender.FirewallBlocked:
                    return ResHelper<Res>.Get("Common.FirewallBlockedApp");
                case Sender.Http:
                    return ResHelper<Res>.Get("Common.Sender_Http");
                case Sender.Mms:
                    return ResHelper<Res>.Get("Common.Sender_MMS");
                case Sender.ExchangeBackground:
                    return ResHelper<Res>.Get("Common.Sender_ExchangeBackground");
                case Sender.ExchangeOnDemand:
                    return ResHelper<Res>.Get("Common.Sender_ExchangeOnDemand");
                // These four sender codes share one label. A reader cannot tell them apart by this
                // text, though Convert still routes all four the same way, to GetExchangeState.
                case Sender.ExchangeOnAccess:
                case Sender.PopImap:
                case Sender.EuSender:
                case Sender.ExchangePrivatePop3:
                    return ResHelper<Res>.Get("Common.Sender_ExchangeOnAccess");
                case Sender.ExchangeAntiSpam:
                    return ResHelper<Res>.Get("Common.Sender_ExchangeAntiSpam");
                case Sender.ExchangeError:
                    return ResHelper<Res>.Get("Common.Sender_ExchangeError");
                case Sender.ExchangeInformation:
                    return ResHelper<Res>.Get("Common.Sender_ExchangeInformation");
                case Sender.BehaviourMonitor:
                    return ResHelper<Res>.Get("Common.Sender_BehaviorBlocker");
                case Sender.ExploitDetect:
                    return ResHelper<Res>.Get("Common.Sender_ExploitProtection");
                case Sender.Squid:
                    return ResHelper<Res>.Get("Common.Sender_Squid");
                case Sender.Postfix:
                    return ResHelper<Res>.Get("Common.Sender_Postfix");
                case Sender.AntiRansomware:
                    return ResHelper<Res>.Get("Common.Sender_AntiRansomware");
                case Sender.DeepRay:
                    return ResHelper<Res>.Get("Common.Sender_DeepRay");
                case Sender.Beast:
                    return ResHelper<Res>.Get("Common.Sender_Beast");
                case Sender.Amsi:
                    return ResHelper<Res>.Get("Common.Sender_Amsi");
                case Sender.Outlook:
                    return ResHelper<Res>.Get("Common.Sender_Outlook");
                // An unmapped sender gets the Common.Unknown text wrapped in literal double
                // quotes. If that resource reads Unknown, the result is "Unknown" with the quote
                // marks included. Convert handles an unmapped sender differently, by formatting in
                // the sender number.
                default:
                    return "\"" + ResHelper<Res>.Get("Common.Unknown") + "\"";
            }
        }

        /// <summary>
        /// Same as ConvertSender, with one exception for entries that carry the Error sender code
        /// but describe an MMS state. All three conditions must hold. For example, Sender.Error
        /// with State.Mms and Error.ErrAPI does not match, so it falls through and is labelled with
        /// Common.Sender_Error.
        /// </summary>
        public static string ConvertSenderError(Sender sender, State state, Error error)
        {
            if (sender == Sender.Error && error == Error.ErrNone && state == State.Mms)
            {
                return ResHelper<Res>.Get("Common.Sender_MMS");
            }

            return ConvertSender(sender);
        }

        /// <summary>
        /// Builds the description of what happened for one entry. How state and error are read
        /// depends on the sender. For most senders the state picks the text and a non-ErrNone error
        /// is appended. Mail-server senders use their own state table. For the error and
        /// information senders the state field itself holds an error code. Some senders ignore both
        /// values and return a fixed text.
        /// </summary>
        public static string Convert(Sender sender, State state, Error error)
        {
            switch (sender)
            {
                // ExploitDetect knows only two states and never goes through GetState. Any other
                // state, even one GetState could translate such as VirFound, gives the
                // unknown-state text with its number.
                case Sender.ExploitDetect:
                    switch (state)
                    {
                        case State.ExploitDetected:
                            return ResHelper<Res>.Get("Common.State_ExploitDetected");
                        case State.ExploitPrevented:
                            return ResHelper<Res>.Get("Common.State_ExploitPrevented");
                        default:
                            // The resource text is used as a composite format string, and the
                            // numeric state is passed as argument 0.
                            return String.Format(ResHelper<Res>.Get("Common.State_Unknown_Param"), (int)state);
                    }

                // VirFound is checked before the error, so for these two senders VirFound always
                // gives the MonitorVirFound text and any error is dropped. For other states, a
                // non-ErrNone error is appended. For example, QuarFileMoved with ErrEngine becomes
                // the QuarFileMoved text, a space, then the ErrEngine text in parentheses.
                case Sender.Guard:
                case Sender.BackgroundScan:
                    if (state == State.VirFound) return ResHelper<Res>.Get("Common.State_MonitorVirFound");
                    if (error != Error.ErrNone) return GetState(state) + " (" + GetError(error, sender) + ")";
                    return GetState(state);

                // Same state-plus-optional-error pattern as above, but without the VirFound
                // override. Here VirFound is translated by GetState into Common.State_VirFound.
                case Sender.Scanner:
                case Sender.Mail:
                case Sender.Http:
                case Sender.Mms:
                case Sender.Bankguard:
                case Sender.Squid:
                case Sender.AntiRansomware:
                case Sender.Outlook:
                    if (error != Error.ErrNone) return GetState(state) + " (" + GetError(error, sender) + ")";
                    return GetState(state);

                // Mail-server senders use GetExchangeState. It has its own state table and reads
                // the error only when the state is ExchangeError, so no parenthesized error is
                // appended on this path.
                case Sender.ExchangeBackground:
                case Sender.ExchangeOnDemand:
                case Sender.ExchangeOnAccess:
                case Sender.ExchangeAntiSpam:
                case Sender.PopImap:
                case Sender.ExchangePrivatePop3:
                case Sender.EuSender:
                case Sender.Postfix:
                    return GetExchangeState(state, error);

                // Only two states have text for this sender. Any other state gives the plain
                // Common.Unknown text, without a number and without the quotes ConvertSender adds.
                case Sender.ExchangeInformation:
                    if (state == State.VsapiUninstalledRescanNeeded) return ResHelper<Res>.Get("Common.State_VsapiUninstalledRescanNeeded");
                    if (state == State.ExchServiceRestartPending) return ResHelper<Res>.Get("Common.State_ServiceRestartPending");
                    return ResHelper<Res>.Get("Common.Unknown");

                // The error is ignored for this sender; only the state is translated.
                case Sender.UpdatePatchMgmnt:
                    return GetState(state);

                // Application, device and content control entries get a fixed "blocked" text
                // whatever their state and error are.
                case Sender.AppControl:
                    return ResHelper<Res>.Get("Common.State_AppBlocked");

                case Sender.DevCtrl:
                    return ResHelper<Res>.Get("Common.State_DevBlocked");

                case Sender.ContentCtrl:
                    return ResHelper<Res>.Get("Common.State_ContentBlocked");

                // For these senders the state field is read in three steps, in this order.
                // UpdateReboot takes the reason from the error argument. Web-extension states go
                // to GetState. Anything else is treated as an error code. The UpdateReboot test
                // must stay first, because otherwise UpdateReboot would fall to the cast below and
                // be read as an unrelated error number.
                case Sender.Error:
                case Sender.Information:
                case Sender.ExchangeError:
                    if (State.UpdateReboot == state)
                        return GetUpdateRebootReason(error);
                    if (IsWebExtension(state))
                    {
                        return GetState(state);
                    }

                    // The State value is converted to Error by its underlying number, so on this
                    // path the state field carries the error code and the error argument is not
                    // used. The sender is still passed on, because GetError words
                    // ClientUpdateFailed differently for ExchangeError.
                    return GetError((Error)state, sender);

                // Firewall entries get a fixed text for each of the two senders, whatever their
                // state and error are.
                case Sender.FirewallAttacks:
                    return ResHelper<Res>.Get("Common.State_Firewall_Attack");

                case Sender.FirewallBlocked:
                    return ResHelper<Res>.Get("Common.State_Firewall_Blocked");

                // BehaviourSuspicion and NuteUnknown share one text and are checked before the
                // error, so no error is appended for them. Other states follow the
                // state-plus-optional-error pattern.
                case Sender.BehaviourMonitor:
                    if (state == State.BehaviourSuspicion || state == State.NuteUnknown)
                        return ResHelper<Res>.Get("Common.State_BehaviourSuspicion");
                    if (error != Error.ErrNone) return GetState(state) + " (" + GetError(error, sender) + ")";

                    return GetState(state);

                // These senders pass only the state; any error value is ignored.
                case Sender.DeepRay:
                case Sender.Beast:
                case Sender.Amsi:
                case Sender.KeyboardGuard:
                    return GetState(state);

                // An unmapped sender is formatted with its numeric value as argument 0 of the
                // Common.Sender_Unknown_Param text.
                default:
                    return String.Format(ResHelper<Res>.Get("Common.Sender_Unknown_Param"), (int)sender);
            }
        }

        /// <summary>
        /// Lists the seven web-extension states that Convert sends to GetState for the error and
        /// information senders. Every state listed here has a case in GetState, where the three
        /// install-failed states share one text. A state added here without a matching GetState
        /// case would show the unknown-state text.
        /// </summary>
        private static bool IsWebExtension(State state)
        {
            return state == State.WebExtensionUninstallFailed
                || state == State.WebExtensionInstalled
                || state == State.WebExtensionUninstalled
                || state == State.WebExtensionInstallFailed3
                || state == State.WebExtensionInstallFailed2
                || state == State.WebExtensionInstallFailed1
                || state == State.WebExtensionInstallPending;
        }

        /// <summary>
        /// returns translation of the infection State
        /// </summary>
        private static String GetState(State state)
        {
            // The general state table, used by most sender groups. Some states reuse another
            // state's key: MailVirusNoFixNoQuar reads as VirFound, and ErrMailQuarMove reads as
            // VirRemovedFailed. VirFound and MonitorVirFound have separate keys here, while
            // Convert maps VirFound for Guard and BackgroundScan straight to the monitor text.
            switch (state)
            {
                case State.VirusWillBeCuredAtReboot:
                    return ResHelper<Res>.Get("Common.State_VirusWillBeCuredAtReboot");

                case State.ActiveKernelInfection:
                    return ResHelper<Res>.Get("Common.State_ActiveInfection");

                case State.VirSuspicion:
                    return ResHelper<Res>.Get("Common.State_VirSuspicion");

                case State.VirFound:
                    return ResHelper<Res>.Get("Common.State_VirFound");

                case State.VirRemoved:
                    return ResHelper<Res>.Get("Common.State_VirRemoved");

                case State.VirRemovedFailed:
                    return ResHelper<Res>.Get("Common.State_VirRemovedFailed");

                case State.FileDeleted:
                    return ResHelper<Res>.Get("Common.State_FileDeleted");

                case State.QuarFileMoved:
                    return ResHelper<Res>.Get("Common.State_QuarFileMoved");

                case State.QuarFileCopied:
                    return ResHelper<Res>.Get("Common.State_QuarFileCopied");

                case State.QuarFileMovingBack:
                    return ResHelper<Res>.Get("Common.State_QuarFileMovingBack");

                case State.QuarFileMovedBack:
                    return ResHelper<Res>.Get("Common.State_QuarFileMovedBack");

                case State.QuarFileCleanMovingBack:
                    return ResHelper<Res>.Get("Common.State_QuarFileCleanMovingBack");

                case State.QuarFileCleanedMovedBack:
                    return ResHelper<Res>.Get("Common.State_QuarFileCleanedMovedBack");

                case State.QuarErrorFileMovingBack:
                    return ResHelper<Res>.Get("Common.State_QuarErrorFileMovingBack");

                case State.QuarErrorFileCleanedMovedBack:
                    // The key name is shortened ("MovBac"), so searches for the full state name
                    // will not find it in the resources.
                    return ResHelper<Res>.Get("Common.State_QuarErrorFileCleanedMovBac");

                case State.QuarSendFile:
                    return ResHelper<Res>.Get("Common.State_QuarSendFile");

                case State.VirRemoving:
                    return ResHelper<Res>.Get("Common.State_VirRemoving");

                case State.QuarFileMoving:
                    return ResHelper<Res>.Get("Common.State_QuarFileMoving");

                case State.FileDeleting:
                    return ResHelper<Res>.Get("Common.State_FileDeleting");

                case State.FileNoLongerExists:
                    return ResHelper<Res>.Get("Common.State_FileNoLongerExists");

                case State.MailGetInfected:
                    return ResHelper<Res>.Get("Common.State_MailGetInfected");

                case State.MailVirus:
                    return ResHelper<Res>.Get("Common.State_MailVirus");

                case State.MailTryToSend:
                    return ResHelper<Res>.Get("Common.State_MailTryToSend");

                case State.MailGetInfectedCured:
                    return ResHelper<Res>.Get("Common.State_MailGetInfectedCured");

                case State.MailGetInfectedDeleted:
                    return ResHelper<Res>.Get("Common.State_MailGetInfectedDeleted");

                case State.MailVirusCured:
                    return ResHelper<Res>.Get("Common.State_MailVirusCured");

                case State.MailVirusDeleted:
                    return ResHelper<Res>.Get("Common.State_MailVirusDeleted");

                case State.FileDeleteReboot:
                    return ResHelper<Res>.Get("Common.State_FileDeleteReboot");

                case State.ErrVirusWillBeQuarantAtReboot:
                    return ResHelper<Res>.Get("Common.State_Error_VirusWillBeQuarantinedAtReboot");

                case State.QuarFileDeleteReboot:
                    return ResHelper<Res>.Get("Common.State_QuarFileDeleteReboot");

                case State.WebPhishing:
                    return ResHelper<Res>.Get("Common.State_WebPhishing");

                // A mail virus that was neither fixed nor quarantined is shown with the same text
                // as a plain virus find.
                case State.MailVirusNoFixNoQuar:
                    return ResHelper<Res>.Get("Common.State_VirFound");

                case State.Warning:
                    return ResHelper<Res>.Get("Common.Warning");

                // A failed quarantine move of a mail is shown with the same text as a failed
                // removal.
                case State.ErrMailQuarMove:
                    return ResHelper<Res>.Get("Common.State_VirRemovedFailed");

                case State.RansomwareProtection:
                    return ResHelper<Res>.Get("Common.RansomwareDetected");

                case State.RansomwarePrevented:
                    return ResHelper<Res>.Get("Common.RansomwarePrevented");

                case State.BlockedDomain:
                    return ResHelper<Res>.Get("Common.State_BlockedDomain");

                case State.BlockedMimeType:
                    return ResHelper<Res>.Get("Common.State_BlockedMimeType");

                case State.BlockedUserIp:
                    return ResHelper<Res>.Get("Common.State_BlockedUserIp");

                case State.BBDetect:
                    return ResHelper<Res>.Get("Common.State_BBDetect");

                case State.BBPrevent:
                    return ResHelper<Res>.Get("Common.State_BBPrevent");

                case State.WebExtensionInstallPending:
                    return ResHelper<Res>.Get("Common.State_WebExtensionInstallPending");

                case State.WebExtensionInstalled:
                    return ResHelper<Res>.Get("Common.State_WebExtensionInstalled");

                case State.WebExtensionUninstallFailed:
                    return ResHelper<Res>.Get("Common.State_WebExtensionUninstallFailed");

                case State.WebExtensionUninstalled:
                    return ResHelper<Res>.Get("Common.State_WebExtensionUninstalled");

                // The three numbered install failures collapse into one text, so the display does
                // not say which of them occurred.
                case State.WebExtensionInstallFailed3:
                case State.WebExtensionInstallFailed2:
                case State.WebExtensionInstallFailed1:
                    return ResHelper<Res>.Get("Common.State_WebExtensionInstallFailed");

                case State.DeepRayThreat:
                    return ResHelper<Res>.Get("Common.State_DeepRayThreatPrevented");

                case State.AmsiDetect:
                    return ResHelper<Res>.Get("Common.State_AmsiDetect");

                case State.MonitorVirFound:
                    return ResHelper<Res>.Get("Common.State_MonitorVirFound");

                case State.KeyboardAllowed:
                    return ResHelper<Res>.Get("Common.State_KeyboardAllowed");

                case State.KeyboardDenied:
                    return ResHelper<Res>.Get("Common.State_KeyboardDenied");

                case State.KeyboardBlockedByAdmin:
                    return ResHelper<Res>.Get("Common.State_KeyboardBlockedByAdmin");

                case State.BeastDetect:
                    return ResHelper<Res>.Get("Common.State_BeastDetect");

                case State.BeastPrevent:
                    return ResHelper<Res>.Get("Common.State_BeastPrevent");

                case State.DeployRequest:
                    return ResHelper<Res>.Get("Common.DeployRequest");

                case State.RollbackRequest:
                    return ResHelper<Res>.Get("Common.RollbackRequest");

                // States with no case here get their number formatted into the unknown-state text;
                // Convert's paths that call this method rely on that fallback.
                default:
                    return String.Format(ResHelper<Res>.Get("Common.State_Unknown_Param"), (int)state);
            }
        }

        /// <summary>
        /// returns translation for infection state in ExchangeOnAccess mode
        /// </summary>
        private static String GetExchangeState(State state, Error error)
        {
            // The state table for the mail-server senders, parallel to GetState but not identical
            // to it. It adds spam, mail-quarantine and mail-action states. It words
            // FileNoLongerExists as a mail. It lacks several file-oriented states such as
            // VirusWillBeCuredAtReboot, which therefore get the numbered unknown text here. The
            // error argument is read only for State.ExchangeError.
            switch (state)
            {
                case State.SpamMovedToJunk:
                    return ResHelper<Res>.Get("Common.State_SpamMovedToJunk");

                case State.SpamQuarantined:
                    return ResHelper<Res>.Get("Common.State_SpamQuarantined");

                case State.SpamReceived:
                    return ResHelper<Res>.Get("Common.State_SpamReceived");

                case State.SpamRejected:
                    return ResHelper<Res>.Get("Common.State_SpamRejected");

                case State.VirSuspicion:
                    return ResHelper<Res>.Get("Common.State_VirSuspicion");

                case State.VirFound:
                    return ResHelper<Res>.Get("Common.State_VirFound");

                case State.VirRemoving:
                    return ResHelper<Res>.Get("Common.State_VirRemoving");

                case State.VirRemoved:
                    return ResHelper<Res>.Get("Common.State_VirRemoved");

                case State.VirRemovedFailed:
                    return ResHelper<Res>.Get("Common.State_VirRemovedFailed");

                case State.ExchangeVirusDeleting:
                    return ResHelper<Res>.Get("Common.State_ExchangeVirusDeleting");

                case State.MailDeleted:
                    return ResHelper<Res>.Get("Common.State_MailDeleted");

                case State.MailGetInfected:
                    return ResHelper<Res>.Get("Common.State_MailGetInfected");

                case State.MailGetInfectedCured:
                    return ResHelper<Res>.Get("Common.State_MailGetInfectedCured");

                case State.MailGetInfectedDeleted:
                    return ResHelper<Res>.Get("Common.State_MailGetInfectedDeleted");

                case State.MailVirusCured:
                    return ResHelper<Res>.Get("Common.State_MailVirusCured");

                case State.MailVirusDeleted:
                    return ResHelper<Res>.Get("Common.State_MailVirusDeleted");

                case State.QuarMailMoved:
                    return ResHelper<Res>.Get("Common.State_QuarMailMoved");

                case State.QuarMailCopied:
                    return ResHelper<Res>.Get("Common.State_QuarMailCopied");

                case State.QuarMailMovingBack:
                    return ResHelper<Res>.Get("Common.State_QuarMailMovingBack");

                case State.QuarMailMovedBack:
                    return ResHelper<Res>.Get("Common.State_QuarMailMovedBack");

                case State.QuarMailCleanMovingBack:
                    return ResHelper<Res>.Get("Common.State_QuarMailCleanMovingBack");

                case State.QuarMailCleanedMovedBack:
                    return ResHelper<Res>.Get("Common.State_QuarMailCleanedMovedBack");

                case State.QuarErrorFileMovingBack:
                    return ResHelper<Res>.Get("Common.State_QuarErrorFileMovingBack");

                case State.QuarErrorMailCleanedMovedBack:
                    return ResHelper<Res>.Get("Common.State_QuarErrorMailCleanedMovBac");

                case State.QuarSendMail:
                    return ResHelper<Res>.Get("Common.State_QuarSendMail");

                case State.QuarErrorSendMail:
                    return ResHelper<Res>.Get("Common.State_QuarErrorSendMail");

                case State.QuarMailMoving:
                    return ResHelper<Res>.Get("Common.State_QuarMailMoving");

                case State.FileDeleteReboot:
                    return ResHelper<Res>.Get("Common.State_FileDeleteReboot");

                case State.QuarFileDeleteReboot:
                    return ResHelper<Res>.Get("Common.State_QuarFileDeleteReboot");

                case State.WebPhishing:
                    return ResHelper<Res>.Get("Common.State_WebPhishing");

                case State.MailVirusNoFixNoQuar:
                    return ResHelper<Res>.Get("Common.State_VirFound");

                // The same state code that GetState words as a missing file is worded here as a
                // missing mail.
                case State.FileNoLongerExists:
                    return ResHelper<Res>.Get("Common.State_MailNoLongerExists");

                case State.MailVirus:
                    return ResHelper<Res>.Get("Common.State_MailVirus");

                case State.MailTryToSend:
                    return ResHelper<Res>.Get("Common.State_MailTryToSend");

                // For ExchangeError the detail comes from the error code. Two errors have specific
                // text, and VsapiStateErrMovingToEmc uses the same key as in GetError. Every other
                // error, ErrNone included, gives the generic Common.Error text.
                case State.ExchangeError:
                    switch (error)
                    {
                        case Error.VsapiStateErrMovingBackCauseNoLongerExists:
                            return ResHelper<Res>.Get("Common.State_MailNoLongerExists");
                        case Error.VsapiStateErrMovingToEmc:
                            return ResHelper<Res>.Get("Common.State_Error_ErrMoveQuar");
                        default:
                            return ResHelper<Res>.Get("Common.Error");
                    }

                case State.Warning:
                    return ResHelper<Res>.Get("Common.Warning");

                case State.ExchangeMailVirusQMove:
                    return ResHelper<Res>.Get("Common.MailVirusQMove");

                case State.ExchangeMailVirusCureFail:
                    return ResHelper<Res>.Get("Common.MailVirusCureFail");

                case State.ExchangeMailVirusMailDeleted:
                    return ResHelper<Res>.Get("Common.MailVirusMailDeleted");

                case State.ExchangeMailGetInfectedQMove:
                    return ResHelper<Res>.Get("Common.MailGetInfectedQMove");

                case State.ExchangeMailGetInfectedCureFail:
                    return ResHelper<Res>.Get("Common.MailGetInfectedCureFail");

                case State.ExchangeMailGetInfectedMailDeleted:
                    return ResHelper<Res>.Get("Common.MailGetInfectedMailDeleted");

                case State.BlockedDomain:
                    return ResHelper<Res>.Get("Common.State_BlockedDomain");

                case State.BlockedMimeType:
                    return ResHelper<Res>.Get("Common.State_BlockedMimeType");

                case State.BlockedUserIp:
                    return ResHelper<Res>.Get("Common.State_BlockedUserIp");

                // Unmapped mail-server states get their number formatted in, as in GetState.
                default:
                    return String.Format(ResHelper<Res>.Get("Common.State_Unknown_Param"), (int)state);
            }
        }

        /// <summary>
        /// Returns translations for errors in infection reports
        /// </summary>
        private static string GetError(Error err, Sender sender)
        {
            // Maps an error code to text. Convert calls it in two ways: in parentheses after a
            // state text, where ErrNone has already been filtered out, and on the error-sender
            // path with the state cast to Error. Several codes share a key, for example the three
            // database codes, and ErrEngine with ErrAPI. The sender matters only for
            // ClientUpdateFailed.
            switch (err)
            {
                case Error.DBCorrupt:
                case Error.DBDamaged:
                case Error.DBFrequencyWarn:
                    return ResHelper<Res>.Get("Common.State_Error_DBCorrupt");

                case Error.CreateScanObject:
                    return ResHelper<Res>.Get("Common.State_Error_CreateScanObject");

                case Error.ErrEngine:
                case Error.ErrAPI:
                    return ResHelper<Res>.Get("Common.State_Error_ErrEngine");

                case Error.ErrExchQuarFileNotFound:
                    return ResHelper<Res>.Get("Common.State_Error_QuarFileNotFound");

                case Error.ErrExchOrigNotCreated:
                    return ResHelper<Res>.Get("Common.State_Error_OrigNotCreated");

                case Error.ErrEngineAccess:
                    return ResHelper<Res>.Get("Common.State_Error_ErrEngineAccess");

                case Error.FatalFileNotCleaned:
                    return ResHelper<Res>.Get("Common.State_Error_FileNotCleaned");

                case Error.ErrGuard:
                    return ResHelper<Res>.Get("Common.State_Error_ErrGuard");

                case Error.VsapiStateErrDelete:
                    return ResHelper<Res>.Get("Common.State_Error_FileNotDeleted");

                case Error.VsapiStateErrMovingToEmc:
                    return ResHelper<Res>.Get("Common.State_Error_ErrMoveQuar");

                case Error.InvalidScanFolder:
                    return ResHelper<Res>.Get("Common.State_Error_InvalidScanFolder");

                case Error.ScannerSanityFailed:
                    return ResHelper<Res>.Get("Common.State_Error_ScannerCorrupt");

                // UnknownError yields an empty string. When it is appended in parentheses, the
                // result is the state text followed by a space and empty parentheses.
                case Error.UnknownError:
                    return "";

                case Error.PatchingModuleFolderCreationFailed:
                    return ResHelper<Res>.Get("Common.State_Error_PatchingModuleFolderCreationFailed");

                case Error.LowDiskSpace:
                    return ResHelper<Res>.Get("Common.State_Error_LowDiskSpace");

                case Error.ErrEmailPortUsed:
                    return ResHelper<Res>.Get("Common.State_Error_EMailPortUsed");

                case Error.ErrEmailScanReboot:
                    return ResHelper<Res>.Get("Common.State_Error_EMailScannReboot");

                case Error.ErrCommtouch:
                    return ResHelper<Res>.Get("Common.State_Error_CommtouchError");

                case Error.OsSPNotInstalled:
                    return ResHelper<Res>.Get("Common.State_Error_OsSPNotInstalled");

                case Error.BackupLowDiskSpaceWarn:
                    return ResHelper<Res>.Get("Common.State_Error_BackupLowDiskSpaceWarn");

                case Error.BackupLowDiskSpace:
                    return ResHelper<Res>.Get("Common.State_Error_BackupLowDiskSpace");

                case Error.ErrExchServerBackupLowDiskSpaceWarn:
                    return ResHelper<Res>.Get("Common.State_Error_ServerBackupLowDiskSpaceWarn");

                case Error.ErrExchServerBackupLowDiskSpace:
                    return ResHelper<Res>.Get("Common.State_Error_ServerBackupLowDiskSpace");

                case Error.ClientInstallationFailed:
                    return ResHelper<Res>.Get("Common.State_Error_ClientInstallationFailed");

                case Error.ClientUninstallationRebootRequired:
                    return ResHelper<Res>.Get("Common.State_Error_ClientUninstallationRebootRequired");

                case Error.ClientUninstalled:
                    return ResHelper<Res>.Get("Common.State_Error_ClientUninstalled");

                case Error.WrongProxyOptions:
                    return ResHelper<Res>.Get("Common.State_Error_WrongProxyOptions");

                // The same error code has mail-server wording when reported by ExchangeError, and
                // reinstall wording for every other sender.
                case Error.ClientUpdateFailed:
                    if (sender == Sender.ExchangeError)
                        return ResHelper<Res>.Get("Common.State_ExchangeUpdateError");
                    return ResHelper<Res>.Get("Common.State_Error_ClientUpdateFailedReinstall");

                case Error.ClientSystemRebootedDuringBackup:
                    return ResHelper<Res>.Get("Common.State_Error_ClientSystemRebooted");

                // The parenthesized paths in Convert exclude ErrNone, so this case is reached only
                // through the cast in Convert, when the state field's number equals ErrNone's.
                case Error.ErrNone:
                    return ResHelper<Res>.Get("Common.Unknown");

                case Error.FirewallActivationRequiresReboot:
                    return ResHelper<Res>.Get("Common.State_Error_FirewallActivationRequiresReboot");

                case Error.BBActivationRequiresRebootDueToFirewall:
                    return ResHelper<Res>.Get("Common.State_Error_BBActivationRequiresRebootDueToFirewall");
                // An unmapped error number is formatted into the same unknown-state text that
                // GetState uses, not into a separate error text.
                default:
                    return String.Format(ResHelper<Res>.Get("Common.State_Unknown_Param"), (int)err);
            }
        }

        /// <summary>
        /// obtain translation for update error message
        /// </summary>
        private static String GetUpdateRebootReason(Error reason)
        {
            // Explains why a reboot is needed after an update. Only two reasons have specific
            // text; any other value, ErrNone included, gives the generic update-reboot text.
            switch (reason)
            {
                case Error.UpdateInstallINI:
                    return ResHelper<Res>.Get("Common.State_Error_UpdateReboot_FinishInstall");
                case Error.UpdateDeleteMalware:
                    return ResHelper<Res>.Get("Common.State_Error_UpdateReboot_RemoveMalware");
                default:
                    return ResHelper<Res>.Get("Common.State_Error_UpdateReboot");
            }
        }
    }
}
