/*
 * View model that exposes the fields of an UpdateServerSettings object for editing. Each change is
 * written straight through to that object, and a property-change notification is raised only when
 * the value differs. Length limits are declared as localizable regular-expression attributes, and
 * IsValid runs validation on the User and Password properties.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;


namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class UpdateAuthSettingsViewModel : ValidationViewModel
    {

        /// <summary>
        /// This is the object passed to the constructor, so edits here change it directly and there
        /// is no separate copy to discard.
        /// </summary>
        public UpdateServerSettings UpdateAuthSettings { get; private set; }

        public UpdateAuthSettingsViewModel(UpdateServerSettings serverSettingUpdateAuthItem)
        {
            this.UpdateAuthSettings = serverSettingUpdateAuthItem;
        }

        /// <summary>
        /// Accepts 0 to 35 characters, the empty string included; a longer value reports the
        /// ErrorUsernameTooLong resource message.
        /// </summary>
        [LocalizableRegularExpression(typeof(Res), "ServerUpdateDialog.ErrorUsernameTooLong", @"^.{0,35}$")]
        public string User
        {
            get { return UpdateAuthSettings.Username; }
            set
            {
                // Comparing first means that writing an equal value, null over null included,
                // raises no notification; the same pattern holds for every property below.
                if (UpdateAuthSettings.Username == value) return;
                UpdateAuthSettings.Username = value;
                NotifyPropertyChanged("User");
            }
        }
        
        /// <summary>
        /// Accepts 0 to 50 characters, the empty string included.
        /// </summary>
        [LocalizableRegularExpression(typeof(Res), "ServerUpdateDialog.ErrorPasswordTooLong", @"^.{0,50}$")]
        public string Password
        {
            get { return UpdateAuthSettings.Password; }
            set
            {
                if (UpdateAuthSettings.Password == value) return;
                UpdateAuthSettings.Password = value;
                NotifyPropertyChanged("Password");
            }
        }

        /// <summary>
        /// The Xdr credentials use the same length limits and messages as User and Password.
        /// </summary>
        [LocalizableRegularExpression(typeof(Res), "ServerUpdateDialog.ErrorUsernameTooLong", @"^.{0,35}$")]
        public string XdrUser
        {
            get { return UpdateAuthSettings.XdrUsername; }
            set
            {
                if (UpdateAuthSettings.XdrUsername == value) return;
                UpdateAuthSettings.XdrUsername = value;
                NotifyPropertyChanged("XdrUser");
            }
        }
        
        [LocalizableRegularExpression(typeof(Res), "ServerUpdateDialog.ErrorPasswordTooLong", @"^.{0,50}$")]
        public string XdrPassword
        {
            get { return UpdateAuthSettings.XdrPassword; }
            set
            {
                if (UpdateAuthSettings.XdrPassword == value) return;
                UpdateAuthSettings.XdrPassword = value;
                NotifyPropertyChanged("XdrPassword");
            }
        }

        /// <summary>
        /// Nullable, so null is stored and passed back unchanged.
        /// </summary>
        public bool? VersionCheck
        {
            get { return UpdateAuthSettings.VersionCheck; }
            set
            {
                if (UpdateAuthSettings.VersionCheck == value) return;
                UpdateAuthSettings.VersionCheck = value;
                NotifyPropertyChanged("VersionCheck");
            }
        }

        public UpdateRegion? UpdateRegion
        {
            get { return UpdateAuthSettings.UpdateRegion; }
            set
            {
                if (UpdateAuthSettings.UpdateRegion == value) return;
                UpdateAuthSettings.UpdateRegion = value;
                NotifyPropertyChanged("UpdateRegion");
            }
        }

        /// <summary>
        /// Only the names User and Password are passed, so XdrUser and XdrPassword are not part of
        /// this check even though they carry the same attributes.
        /// </summary>
        public bool IsValid()
        {
            return Validate(new[] { "User", "Password" });
        }
    }
}
