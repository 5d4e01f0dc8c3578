/*
 * Backs a password-change dialog whose two entry fields pass validation only when they hold equal
 * text. The constructor starts both fields as empty strings and registers one equality rule per
 * field. It then sets IsDirtyValidation to false and builds the dialog view with itself as data
 * context. IsValid runs both rules on demand.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels; 
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using SWC = System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    [Export(typeof(IChangePasswordDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChangePasswordDialogViewModel : ValidationViewModel, IChangePasswordDialogViewModel
    {
        #region Properties

        private string _password1;
        /// <summary>
        /// Both fields name the same resource key, so a mismatch shows one message on either field.
        /// </summary>
        [RuleAttribute(typeof(Res), "ChangePasswordDialog.ErrorPasswordNotEqual")]
        public string Password1 
        { 
            get { return _password1; } 
            set { _password1 = value; }
        }

        private string _password2;
        [RuleAttribute(typeof(Res), "ChangePasswordDialog.ErrorPasswordNotEqual")]
        public string Password2 
        {
            get { return _password2; }
            set { _password2 = value; }
        }

        #endregion


        #region CTOR

        public SWC.Control View { get; private set; }

        public ChangePasswordDialogViewModel()
        {
            Password1 = string.Empty;
            Password2 = string.Empty;


            // Each rule re-reads both fields when it runs, so editing either side changes the
            // result for both. Two empty strings count as equal.
            AddRule("Password1", new ValidateRule(() => Password1 == Password2));
            AddRule("Password2", new ValidateRule(() => Password1 == Password2));

            IsDirtyValidation = false;

            View = new ChangePasswordDialog();
            View.DataContext = this;
        }

        #endregion


        /// <summary>
        /// Calls Validate on both names each time it is read, so it reflects the current text
        /// rather than a stored flag.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.Validate("Password1", "Password2");
            }
        }
    }
}
