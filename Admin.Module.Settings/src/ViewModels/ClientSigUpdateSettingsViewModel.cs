/*
 * Wraps a ClientSigUpdateSettings object for editing. Each property reads and writes the wrapped
 * object directly and raises a change notification only on a real change. Length rules on the two
 * login fields are declared as attributes and checked on demand through IsValid, not in the
 * setters.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    public class ClientSigUpdateSettingsViewModel : ValidationViewModel
    {
        public ClientSigUpdateSettings ClientSigUpdateSettings { get; private set; }

        public UpdateType? UpdateType
        {
            get
            {
                return ClientSigUpdateSettings.UpdateType;
            }
            set
            {
                if (ClientSigUpdateSettings.UpdateType != value)
                {
                    ClientSigUpdateSettings.UpdateType = value;
                    NotifyPropertyChanged("UpdateType");
                }
            }
        }

        public string ScheduleTime
        {
            get
            {
                return ClientSigUpdateSettings.ScheduleTime;
            }
            set
            {
                if (ClientSigUpdateSettings.ScheduleTime != value)
                {
                    ClientSigUpdateSettings.ScheduleTime = value;
                    NotifyPropertyChanged("ScheduleTime");
                }
            }
        }

        /// <summary>
        /// Accepts 0 to 35 characters, so a 36-character name fails with the localized too-long
        /// message. The setter below still stores any value, so this rule takes effect only when
        /// IsValid runs.
        /// </summary>
        [LocalizableRegularExpressionAttribute(typeof(Res), "ServerUpdateDialog.ErrorUsernameTooLong", @"^.{0,35}$")]
        public string LoginUserName
        {
            get
            {
                return ClientSigUpdateSettings.LoginUserName;
            }
            set
            {
                if (ClientSigUpdateSettings.LoginUserName != value)
                {
                    ClientSigUpdateSettings.LoginUserName = value;
                    NotifyPropertyChanged("LoginUserName");
                }
            }
        }

        /// <summary>
        /// Same kind of rule with a limit of 50 characters. Since '.' does not match a newline
        /// under default regex options, a value containing a newline also fails.
        /// </summary>
        [LocalizableRegularExpressionAttribute(typeof(Res), "ServerUpdateDialog.ErrorPasswordTooLong", @"^.{0,50}$")]
        public string LoginPassword
        {
            get
            {
                return ClientSigUpdateSettings.LoginPassword;
            }
            set
            {
                if (ClientSigUpdateSettings.LoginPassword != value)
                {
                    ClientSigUpdateSettings.LoginPassword = value;
                    NotifyPropertyChanged("LoginPassword");
                }
            }
        }

        public ClientSigUpdateSettingsViewModel(ClientSigUpdateSettings item)
        {
            ClientSigUpdateSettings = item;
        }

        /// <summary>
        /// Checks only the two login fields, passed by name, so UpdateType and ScheduleTime are not
        /// part of this result.
        /// </summary>
        public bool IsValid()
        {
            return Validate("LoginUserName", "LoginPassword");
        }
    }
}
