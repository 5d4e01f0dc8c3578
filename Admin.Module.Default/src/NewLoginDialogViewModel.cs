/*
 * Backs the add and edit server login dialog, exported through MEF as a non-shared
 * INewLoginDialogViewModel. Its fields all proxy one LoginData object, which defaults to NT
 * authentication with the password saved and an empty password. The constructor builds the view,
 * registers a rule that rejects a server name already in the settings' Server map, and then binds
 * the view to itself. Callers run Init to supply the data and mode, and ValidateLogin before
 * accepting.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    [Export(typeof(INewLoginDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewLoginDialogViewModel : ViewDialogModelBase, INewLoginDialogViewModel
    {
        /// <summary>
        /// Set by Init. While it is true, the duplicate-server rule always passes, so an existing
        /// login can keep its own name.
        /// </summary>
        private bool _isEdit;

        public Control View { get; }

        public LoginData LoginData
        {
            get => GetValue(nameof(LoginData), new LoginData { AuthMode = LoginAuthMode.NTAUTH, SavePassword = true ,Password=string.Empty});
            set
            {
                // Replacing the whole object raises notices for the four proxy properties bound to
                // it, but only when SetValue reports a change.
                if (SetValue(nameof(LoginData), value))
                    NotifyPropertyChanged(nameof(ServerName), nameof(UserName), nameof(Password), nameof(SavePassword));
            }
        }

        /// <summary>
        /// Two checks apply here: the duplicate-name rule registered in the constructor and the
        /// required check.
        /// </summary>
        [Rule(typeof(Res), "Common.ErrorMmsExists")]
        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidServer")]
        public string ServerName
        {
            get => LoginData.Server;
            set
            {
                if (value == LoginData.Server)
                    return;

                LoginData.Server = value;
                NotifyPropertyChanged(nameof(ServerName));
            }
        }

        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidUserName")]
        public string UserName
        {
            get => LoginData.Username;
            set
            {
                if (value == LoginData.Username)
                    return;

                LoginData.Username = value;
                NotifyPropertyChanged(nameof(UserName));
            }
        }

        [LocalizableRequired(typeof(Res), "Common.ErrorInvalidPassword")]
        public string Password
        {
            get => LoginData.Password;
            set
            {
                if (value == LoginData.Password)
                    return;

                LoginData.Password = value;
                NotifyPropertyChanged(nameof(Password));
            }
        }

        public bool SavePassword
        {
            get => LoginData.SavePassword;
            set
            {
                if (value == LoginData.SavePassword)
                    return;

                LoginData.SavePassword = value;
                NotifyPropertyChanged(nameof(SavePassword));
            }
        }

        public bool ValidateLogin()
        {
            // Validates the three required login fields, then raises notices so the view re-reads
            // their error states.
            var result = Validate(nameof(Password), nameof(UserName), nameof(ServerName));
            NotifyPropertyChanged(nameof(Password), nameof(UserName), nameof(ServerName));

            return result;
        }

        /// <summary>
        /// Only NT authentication and OES are offered for selection.
        /// </summary>
        public IEnumerable<LoginAuthMode> LoginAuthItems { get; } =
            new List<LoginAuthMode> {LoginAuthMode.NTAUTH, LoginAuthMode.OES};

        [ImportingConstructor]
        public NewLoginDialogViewModel(IAdminServiceSettings serviceSettings)
        {
            View = new NewLoginDialog();

            AddRule(nameof(ServerName), new ValidateRule(() =>
            {
                // Empty names pass here and are left to the required check, and any name passes in
                // edit mode. Example: adding a name the Server map already has as a key returns
                // false, which raises the Common.ErrorMmsExists message.
                if (string.IsNullOrEmpty(ServerName) || _isEdit || !serviceSettings.Server.ContainsKey(ServerName))
                    return true;

                return false;
            }));

            // The DataContext is assigned after the rule is added, so bindings start with the rule
            // in place.
            View.DataContext = this;
        }

        public void Init(LoginData data, bool isEdit)
        {
            _isEdit = isEdit;

            // Editing goes through the property setter so the bound fields refresh, while adding
            // stores the data through SetValue directly without those extra notices.
            if (isEdit)
            {
                LoginData = data;
                return;
            }

            SetValue(nameof(LoginData), data);
        }
    }
}
