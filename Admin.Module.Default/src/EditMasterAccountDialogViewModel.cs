/*
 * View model for a dialog that edits the master account name and password and writes them into the
 * admin settings. The constructor registers validation rules for the three fields and creates the
 * dialog view bound to this instance. Init fills in the current name and clears the
 * dirty-validation flag, IsValid runs every rule and refreshes the bound fields, and CommitAccount
 * copies the entered values into the settings.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// NonShared makes MEF build a new instance, with its own view and field values, for each
    /// import.
    /// </summary>
    [Export(typeof(IEditMasterAccountDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EditMasterAccountDialogViewModel : ValidationViewModel, IEditMasterAccountDialogViewModel
    {
        private readonly IAdminSettings _settings;

        public Control View { get; }

        [Rule(typeof(Res), "MasterAccountDialog.msgEnterAccountName")]
        public string UserName
        {
            get { return GetValue<string>(nameof(UserName)); }
            set { SetValue(nameof(UserName), value); }
        }

        [Rule(typeof(Res), "MasterAccountDialog.msgEnterAccountPassword")]
        [Rule(typeof(Res), "MasterAccountDialog.msgInvalidAccountPassword")]
        public string Password
        {
            // Defaults to an empty string rather than null, so an untouched Password still
            // compares equal to an untouched PasswordConfirm and only the non-blank rule fails.
            get { return GetValue<string>(nameof(Password), string.Empty); }
            set { SetValue(nameof(Password), value); }
        }

        [Rule(typeof(Res), "MasterAccountDialog.msgInvalidAccountPassword")]
        public string PasswordConfirm
        {
            get { return GetValue<string>(nameof(PasswordConfirm), string.Empty); }
            set { SetValue(nameof(PasswordConfirm), value); }
        }

        [ImportingConstructor]
        public EditMasterAccountDialogViewModel(IAdminSettings settings)
        {
            // Password carries two rules, non-blank and match, while PasswordConfirm carries only
            // the match rule. For example, Password "abc" with an empty confirmation fails the
            // Password match rule and the PasswordConfirm rule.
            AddRule(nameof(UserName), new ValidateRule("EnterAccountName", () => !string.IsNullOrWhiteSpace(UserName)));
            AddRule(nameof(Password), new ValidateRule("EnterAccountPassword", () => !string.IsNullOrWhiteSpace(Password)));
            AddRule(nameof(Password), new ValidateRule("InvalidAccountPassword", () => Password == PasswordConfirm));
            AddRule(nameof(PasswordConfirm), new ValidateRule(() => Password == PasswordConfirm));
            View = new EditMasterAccountDialog { DataContext = this };
            _settings = settings;
        }

        public void Init(string name)
        {
            UserName = name;
            // Cleared after assigning UserName, so the dialog starts in a non-dirty validation
            // state even though the setter has just run.
            IsDirtyValidation = false;
        }

        public bool IsValid()
        {
            var result = Validate(nameof(UserName), nameof(Password), nameof(PasswordConfirm));
            // Raised for all three fields so the bound view reads them again and shows the results
            // of the validation just run.
            NotifyPropertyChanged(nameof(UserName), nameof(Password), nameof(PasswordConfirm));
            return result;
        }

        internal void CommitAccount()
        {
            // Validity is not checked here; the values are written as they stand.
            _settings.MasterAccount = UserName;
            _settings.MasterPassword = Password;
        }
    }
}
