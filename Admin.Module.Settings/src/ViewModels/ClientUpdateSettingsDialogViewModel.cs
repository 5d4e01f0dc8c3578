/*
 * Edits one client signature-update settings object for a dialog: login name and password,
 * schedule type and a daily time. InitView must run before most properties are read, since they
 * read or write ClientSigUpdateParam directly. The schedule time is kept in two forms. The
 * settings store it as a four-character "HHmm" string, while the view binds to a DateTime on
 * today's date. The ClientSigUpdateParam setter parses the string into that DateTime, and the
 * ScheduleTime setter writes it back. IsValid checks the length rules on the login fields and
 * switches to the first tab on failure.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels; 
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using SWC = System.Windows.Controls;
using C = Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using TabClient = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    [Export(typeof(IClientUpdateSettingsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ClientUpdateSettingsDialogViewModel : ValidationViewModel,IClientUpdateSettingsDialogViewModel
    {
        #region Properties

        public SWC.Control View { get; private set; }

        /// <summary>
        /// IsValid sets this to 0 when the login fields fail.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return GetValue<int>("SelectedTabIndex"); }
            set { SetValue<int>("SelectedTabIndex", value); }
        }
        
        public ClientUpdateConflicts ClientUpdateConflicts
        {
            get { return GetValue<ClientUpdateConflicts>("ClientUpdateConflicts"); }
            set { SetValue<ClientUpdateConflicts>("ClientUpdateConflicts", value); }
        }

        private ClientSigUpdateSettings _clientSigUpdateParam;

        public ClientSigUpdateSettings ClientSigUpdateParam
        { 
            get { return _clientSigUpdateParam; } 
            set {
                _clientSigUpdateParam = value;

                // The value must not be null, since it is dereferenced here. When its ScheduleTime
                // is null, the parsed time is left unchanged and no change notification is raised.
                if (_clientSigUpdateParam.ScheduleTime != null)
                {
                    int hours = 0, mins = 0;
                    // Accepts only exactly four characters whose two halves both parse. "0730"
                    // gives today at 07:30, while "730", "07:30" or "" give null.
                    if (!string.IsNullOrEmpty(_clientSigUpdateParam.ScheduleTime) &&
                        _clientSigUpdateParam.ScheduleTime.Length == 4 &&
                         int.TryParse(_clientSigUpdateParam.ScheduleTime.Substring(0, 2), out hours) &&
                         int.TryParse(_clientSigUpdateParam.ScheduleTime.Substring(2, 2), out mins))
                    {
                        _scheduleTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, hours, mins, 0);
                    }
                    else
                    {
                        _scheduleTime = null;
                    }


                    NotifyPropertyChanged("ClientSigUpdateParam");
                }

            }
        }


        /// <summary>
        /// The pattern allows 0 to 35 characters other than line breaks. The message key comes from
        /// the shared controls resources.
        /// </summary>
        [LocalizableRegularExpressionAttribute(typeof(C.Res), "ServerUpdateDialog.ErrorUsernameTooLong", "^.{0,35}$")]
        public string LoginUserName
        {
            // Reads from ClientSigUpdateParam, so InitView must have run before the view binds
            // here.
            get { return ClientSigUpdateParam.LoginUserName; }
            set
            {
                if (ClientSigUpdateParam.LoginUserName != value)
                {
                    ClientSigUpdateParam.LoginUserName = value;
                    NotifyPropertyChanged("LoginUserName");
                }
            }
        }

        /// <summary>
        /// Same form as the user-name rule, with a limit of 50 characters.
        /// </summary>
        [LocalizableRegularExpressionAttribute(typeof(C.Res), "ServerUpdateDialog.ErrorPasswordTooLong", "^.{0,50}$")]
        public string LoginPassword
        {
            get { return ClientSigUpdateParam.LoginPassword; }
            set
            {
                if (ClientSigUpdateParam.LoginPassword != value)
                {
                    ClientSigUpdateParam.LoginPassword = value;
                    NotifyPropertyChanged("LoginPassword");
                }
            }
        }

        private DateTime? _scheduleTime;
        /// <summary>
        /// Holds the parsed form of the time string. The ClientSigUpdateParam setter sets it
        /// without notification, and the ScheduleTime setter sets it with notification.
        /// </summary>
        public DateTime? ScheduleTime
        {
            get
            {
                return _scheduleTime;
            }
            set
            {
                if (_scheduleTime != value)
                {
                    _scheduleTime = value;
                
                    // Writes back only when a time is given. A null time leaves the stored string
                    // as it was.
                    if (value.HasValue)
                    {
                        // Formats hour and minute as two digits each under the invariant culture,
                        // so 07:30 becomes "0730", the same form the parser reads. The date part
                        // is dropped.
                        _clientSigUpdateParam.ScheduleTime = string.Format(CultureInfo.InvariantCulture, "{0:00}{1:00}", _scheduleTime.Value.Hour, _scheduleTime.Value.Minute);
                    }

                    NotifyPropertyChanged("ScheduleTime");
                }
            }
        }

        public ScheduleType? ScheduleType
        {
            get
            {
                return ClientSigUpdateParam.ScheduleType;
            }
            set
            {
                if (ClientSigUpdateParam.ScheduleType != value)
                {
                    ClientSigUpdateParam.ScheduleType = value;
                    // EnableTimePicker is derived from ScheduleType, so both names are raised
                    // together.
                    NotifyPropertyChanged("ScheduleType", "EnableTimePicker");
                }
            }
        }


        #endregion

        #region CTOR

        public ClientUpdateSettingsDialogViewModel()
        {
            View = new ClientUpdateSettingsDialog();
            View.DataContext = this;
        }

        public void InitView(ClientSigUpdateSettings clientSigUpdateParam,ClientUpdateConflicts conflicts)
        {
            ClientSigUpdateParam = clientSigUpdateParam;
            ClientUpdateConflicts = conflicts;
        }
     
        #endregion

        #region Helper

        /// <summary>
        /// Presents UseMmsLogin inverted: true there gives false here, and the reverse. Null passes
        /// through as null in both directions, and the setter raises no change notification.
        /// </summary>
        public bool? IsUseLogin
        {
            get
            {
                var useMmsLogin = ClientSigUpdateParam.UseMmsLogin;
                return (useMmsLogin.HasValue ? !useMmsLogin.Value : (bool?)null);
            }
            set
            {
                ClientSigUpdateParam.UseMmsLogin = (value.HasValue ? !value.Value : (bool?)null);
            }
        }

        public bool EnableTimePicker
        {
            get
            {
                // A missing schedule type counts as Daily, so the picker is enabled when
                // ScheduleType is null or Daily and disabled for any other type.
                return ClientSigUpdateParam.ScheduleType.GetValueOrDefault(TabClient.ScheduleType.Daily) == TabClient.ScheduleType.Daily;
            }
        } 

        public bool IsValid()
        {
            // Checks only the two login fields against their regex rules.
            bool isValid = this.Validate("LoginUserName", "LoginPassword");
            if (!isValid)
            {
                SelectedTabIndex = 0;
            }

            return isValid;
        }

        #endregion
    }
}
