/*
 * Validating view model that wraps a LoginData instance for a login form. Every property except
 * LoginData reads and writes the matching member of the wrapped object directly, so edits change
 * the caller's instance. A setter returns early when the value is unchanged and otherwise raises a
 * change notification. Validate checks the three fields marked LocalizableRequired.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    public class LoginDataViewModel : ValidationViewModel
    {
        /// <summary>
        /// No null check happens anywhere, so a null LoginData makes every forwarded property throw
        /// when read.
        /// </summary>
        private LoginData _loginData;

        #region Properties
        public LoginData LoginData
        {
            get { return _loginData; }
            set
            {
                if (_loginData == value)
                {
                    return;
                }

                // Only LoginData itself is announced, so bindings to Alias, Password and the other
                // forwarded properties are not told that their source object changed.
                _loginData = value;
                NotifyPropertyChanged(nameof(LoginData));
            }
        }

        public string Alias
        {
            get { return _loginData.Alias; }
            set
            {
                if (_loginData.Alias == value)
                {
                    return;
                }

                _loginData.Alias = value;
                NotifyPropertyChanged(nameof(Alias));
            }
        }

        public LoginAuthMode AuthMode
        {
            get { return _loginData.AuthMode; }
            set
            {
                if (_loginData.AuthMode == value)
                {
                    return;
                }

                _loginData.AuthMode = value;
                NotifyPropertyChanged(nameof(AuthMode));
            }
        }

        /// <summary>
        /// The attribute ties a required-value check to a localized message key, which Validate
        /// evaluates together with Server and Username.
        /// </summary>
        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidPassword")]
        public string Password
        {
            get { return _loginData.Password; }
            set
            {
                if (_loginData.Password == value)
                {
                    return;
                }

                _loginData.Password = value;
                NotifyPropertyChanged(nameof(Password));
            }
        }

        public bool SavePassword
        {
            get { return _loginData.SavePassword; }
            set
            {
                if (_loginData.SavePassword == value)
                {
                    return;
                }

                _loginData.SavePassword = value;
                NotifyPropertyChanged(nameof(SavePassword));
            }
        }

        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidServer")]
        public string Server
        {
            get { return _loginData.Server; }
            set
            {
                if (_loginData.Server == value)
                {
                    return;
                }

                _loginData.Server = value;
                NotifyPropertyChanged(nameof(Server));
            }
        }

        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidUserName")]
        public string Username
        {
            get { return _loginData.Username; }
            set
            {
                if (_loginData.Username == value)
                {
                    return;
                }

                _loginData.Username = value;
                NotifyPropertyChanged(nameof(Username));
            }
        }
        #endregion

        /// <summary>
        /// Alias, AuthMode and SavePassword are not passed, so their values never affect the
        /// result.
        /// </summary>
        public bool Validate()
        {
            return base.Validate(nameof(Server), nameof(Username), nameof(Password));
        }

        public LoginDataViewModel(LoginData data)
            : base()
        {
            // The instance is kept rather than copied, and no change notification is raised for
            // it.
            _loginData = data;
        }
    }
}
