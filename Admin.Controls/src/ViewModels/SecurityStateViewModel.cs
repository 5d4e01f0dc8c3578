/*
 * Presents one device's security state to the admin view as a summary text, an icon and a list of
 * detected risks. SecurityRisks builds that list afresh on each read from the wrapped state's
 * flags and from two encoded lists of module reports, and State and ImageSource both derive their
 * answer from it. Replacing the state or changing its Authorized flag therefore notifies all three
 * dependent properties. The static helpers return the same localized texts for callers that hold
 * no instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDeviceidentity;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using System.Windows.Media;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class SecurityStateViewModel : ViewModelBase
    {
        #region private members
        /// <summary>
        /// Glyph resources are looked up when each instance is created, so construction needs a
        /// running WPF application that holds these keys; FindResource throws when a key is
        /// missing.
        /// </summary>
        readonly string _warnIcon = Application.Current.FindResource("Vellenia-Glyph-Warning_Alert").ToString();
        readonly string _errorIcon = Application.Current.FindResource("Vellenia-Glyph-Attention").ToString();
        readonly string _greenIcon = Application.Current.FindResource("Vellenia-Glyph-OK_Active").ToString();
        readonly string _offlineIcon = Application.Current.FindResource("Vellenia-Glyph-Network").ToString();
        /// <summary>
        /// Keys of the risk pairs; the Error key is shared by every module-reported entry, so those
        /// entries differ only by their text.
        /// </summary>
        private const string _notAuthorized = "NotAuthorized";
        private const string _sigOutofDate = "SigOutofDate";
        private const string _syncProblems = "SyncProblems";
        private const string _monitorDisabled = "MonitorDisabled";
        private const string _error = "Error";
        private const string _lightAgentNoConnectionToRemoteScanServer = "LightAgentNoConnectionToRemoteScanServer";
        private SecurityState _securityState;
        #endregion

        public bool Authorized //not possible to bind two level property to control or something else
        {
            get { return _securityState.Authorized; }
            // Writes into the wrapped state and also announces State, ImageSource and
            // SecurityRisks, which all read this flag.
            set
            {
                if (_securityState.Authorized != value)
                {
                    _securityState.Authorized = value;
                    NotifyPropertyChanged("Authorized", "State", "ImageSource", "SecurityRisks");
                }
            }           
        }

        public SecurityState SecurityState
        {
            get
            {
                return _securityState;
            }
            set
            {
                // Only a differing value is stored; every derived property is announced because
                // each reads from the new state.
                if (_securityState != value)
                {
                    _securityState = value;
                    NotifyPropertyChanged("SecurityState", "Authorized", "State", "ImageSource", "SecurityRisks");
                }
            }
        }

        public SecurityStateViewModel(SecurityState item)
        {
            _securityState = item;
        }

        public string State
        {
            // Precedence is not authorized, then sync problems, then connectivity, where the
            // offline or online text gains its risk variant when any risk is listed. For instance,
            // an authorized offline device whose only issue is outdated signatures lists no risk,
            // since that risk is left out while offline, and reads as plain offline.
            get
            {
                if (!Authorized)
                {                    
                    return GetUnauthorizedString(_securityState.UnauthorizedReason);
                }
                if (_securityState.HasSyncProblems)
                {
                    return ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusSyncProblems");
                }
                return _securityState.IsOffline ? (SecurityRisks.Any() ? ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusOfflineAndRisks") : ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusOffline")) : (SecurityRisks.Any() ? ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusError") : ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusSafe"));                
            }
        }

        /// <summary>
        /// Starts from the generic not-authorized text and adds a parenthesized reason for three
        /// known reasons; any other reason yields the generic text alone.
        /// </summary>
        public static string GetUnauthorizedString(Server.Infrastructure.Models.TabDeviceidentity.UnauthorizedReason reason)
        {
            string message = ResHelper<Res>.Get("Common.NotYetAuthorized");
            if (reason == UnauthorizedReason.RegistryAccessKeyMissing)
            {
                message += " (" + ResHelper<Res>.Get("Common.NoAuthForgottenAccessKey") + ")";
            }
            else if (reason == UnauthorizedReason.RegistryAesKeyMissing)
            {
                message += " (" + ResHelper<Res>.Get("Common.NoAuthForgottenAesKey") + ")";
            }
            else if(reason == UnauthorizedReason.RevokeAuthFlag)
            {
                message += " (" + ResHelper<Res>.Get("Common.NoAuthManually") + ")";
            }
            return message;
        }

        /// <summary>
        /// Returns every state text a status key can produce: Offline gives both offline variants,
        /// Online both online variants, the sync key its single text, and any other key null.
        /// </summary>
        public static IEnumerable<string> GetStateStrings(string key)
        {    
            switch(key)
            {
                case _syncProblems:
                    return new[] {ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusSyncProblems")};
                case "Offline":
                    return new[] {ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusOfflineAndRisks"), ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusOffline")};
                case "Online":
                    return new[] {ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusError"), ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusSafe")};
            }
            return null;
        }
        
        public string ImageSource
        {
            // Any risk outranks connectivity: the error glyph shows even for an offline device,
            // and the green glyph only when online with no risks.
            get { return SecurityRisks.Any() ? _errorIcon : (_securityState.IsOffline ? _offlineIcon : _greenIcon); }
        }

        public IEnumerable<KeyValuePair<string, string>> SecurityRisks
        {
            // Built new on every read, so State and ImageSource each redo the parsing and resource
            // lookups when they call it. With no wrapped state the list is empty.
            get
            {                
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();                
                if (_securityState != null)
                {
                    if (!_securityState.Authorized)
                    {
                        list.Add(new KeyValuePair<string, string>(_notAuthorized, ResHelper<Res>.Get("Common.NotYetAuthorized")));
                    }   
                    // Outdated signatures count as a risk only while the device is online.
                    if (_securityState.IsSigOutOfDate && !_securityState.IsOffline)
                    {
                        list.Add(new KeyValuePair<string, string>(_sigOutofDate, ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusSigOutofDate")));
                    }
                    if (_securityState.HasSyncProblems)
                    {
                        list.Add(new KeyValuePair<string, string>(_syncProblems, ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusSyncProblems")));
                    }                    
                    if (_securityState.MonitorDisabled)
                    {
                        list.Add(new KeyValuePair<string, string>(_monitorDisabled, ResHelper<Res>.Get("ClientDetailsDialog.SecurityRiskMonitorDisabled")));
                    }
                    //ErrorInfoParams holds all product modules that are reported as "critical error"
                    if ( !string.IsNullOrEmpty(_securityState.ErrorInfoParams))
                    {
                        // Expected form is sender=error pairs separated by "|". Empty pieces are
                        // dropped, so "=5" leaves one part and is skipped, as is any segment with
                        // fewer than two parts or a non-numeric part. Parts after the second are
                        // ignored. The first number names the sending module, and the second is
                        // looked up as an error code, the way the Error sender's entries are.
                        foreach (string errorinfo in _securityState.ErrorInfoParams.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string[] senderAndError = errorinfo.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            if(senderAndError.Length >= 2)
                            {
                                int sender = 0;
                                int error = 0;
                                // Both parts must parse as integers; the text is then resolved
                                // through the Error sender regardless of which module sent it,
                                // with the module name prefixed.
                                if (int.TryParse(senderAndError[0], out sender) && int.TryParse(senderAndError[1], out error))
                                {
                                    list.Add(new KeyValuePair<string, string>(_error, StateToLocalizedStringConverter.ConvertSender((Sender)sender) + ": " + StateToLocalizedStringConverter.Convert(Sender.Error, (State)error, Error.NoError)));
                                }
                            }
                        }
                    }
                    //StateInfoParams holds all product modules that are reported with not OK state
                    if (!string.IsNullOrEmpty(_securityState.StateInfoParams))
                    {
                        foreach (string stateInfo in _securityState.StateInfoParams.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // Same sender=state form as above, but the sender must also be a
                            // defined Sender value, and its text comes from that sender's own
                            // converter. From "3=2|x=1" only the first segment can qualify, since
                            // "x" fails to parse.
                            string[] senderAndState = stateInfo.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                            int sender;
                            int state;
                            if(senderAndState.Length >= 2 && int.TryParse(senderAndState[0], out sender) && int.TryParse(senderAndState[1], out state) && Enum.IsDefined(typeof(Sender), sender))
                            {
                                list.Add(new KeyValuePair<string, string>(_error, StateToLocalizedStringConverter.ConvertSender((Sender)sender) + ": " + StateToLocalizedStringConverter.Convert((Sender)sender, (State)state, Error.NoError)));
                            }
                        }
                    }
                    // A null value means nothing was reported, so only an explicit false adds a
                    // risk.
                    if (_securityState.HasLightAgentConnectionToRemoteScanServer != null)
                    {
                        if (_securityState.HasLightAgentConnectionToRemoteScanServer == false)
                        {
                            list.Add(new KeyValuePair<string, string>(_lightAgentNoConnectionToRemoteScanServer, ResHelper<Res>.Get("ClientDetailsDialog.SecurityStatusLightAgentNoConnectionToRemoteScanServer")));
                        }
                    }
                }
                // Distinct compares both key and text, so identical messages from several module
                // entries appear once; ToList materializes the result so callers enumerating it
                // twice do not repeat the query.
                return list.Distinct().ToList();
            }
        }

    }
}
