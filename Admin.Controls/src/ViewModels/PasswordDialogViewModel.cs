/*
 * Backs a password entry dialog with a confirmation field, an optional info text and an optional
 * digits-only mode with PIN rules. Validation is gated by _doValidate: while it is false every
 * rule passes, so no errors show before Init. Init turns it on, and IsValid turns it on, runs the
 * Password and PasswordValidate rules, raises change notifications so the view shows the results,
 * then turns it off again. Init must supply the options, maximum length and digit mode that the
 * rules and the view read. The two password properties notify each other so their shared match
 * rule is re-evaluated on both fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IPasswordDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PasswordDialogViewModel : ValidationViewModel, IPasswordDialogViewModel
    {
        #region fields

        private readonly IUIVisualizerService _uiVisualizer;
        private PasswordOptions _passwordOptions;
        private Boolean _doValidate = false;
        private Boolean _allowDigitsOnly;
        private int _maxLength;

        #endregion // Fields

        #region properties

        public Control View { get; private set; }

        private Boolean MustEnterPassword
        {
            // True only when the PasswordMustEntered bit is set in the options passed to Init.
            get { return (PasswordOptions.PasswordMustEntered == (PasswordOptions.PasswordMustEntered & _passwordOptions)); }
        }
        private Boolean ShowMsgRemovePasswordprotection
        {
            get { return (PasswordOptions.ShowMsgRemovePasswordprotection == (PasswordOptions.ShowMsgRemovePasswordprotection & _passwordOptions)); }
        }

        public int MaxLength
        {
            get { return _maxLength; }
        }

        #region DialogProperties
        [Rule(typeof(Res), "PasswordDialog.msgEnterPassword", "EnterPassword")]
        [Rule(typeof(Res), "PasswordDialog.msg4NonConsecutiveDigits", "EnterDigits")]
        [Rule(typeof(Res), "PasswordDialog.msgInvalidPassword", "InvalidPassword")]
        public string Password
        {
            get { return GetValue<string>("Password", String.Empty); }
            set
            {
                SetValue("Password", value);
                // Raising PasswordValidate as well lets the confirmation field re-run its match
                // rule when the first field changes; the PasswordValidate setter does the same in
                // reverse.
                NotifyPropertyChanged("PasswordValidate");
            }
        }

        [Rule(typeof(Res), "PasswordDialog.msgInvalidPassword", "InvalidPassword")]
        public string PasswordValidate
        {
            get { return GetValue<string>("PasswordValidate", String.Empty); }
            set
            {
                SetValue("PasswordValidate", value);
                NotifyPropertyChanged("Password");
            }
        }

        public bool PasswordVisible
        {
            get { return GetValue<bool>("PasswordVisible", false); }
            set
            {
                SetValue("PasswordVisible", value);
                // Password is re-raised because its match rule is skipped while PasswordVisible is
                // set.
                NotifyPropertyChanged("Password");
            }
        }

        public string InfoText
        {
            get { return GetValue<string>("InfoText", String.Empty); }
            set { SetValue("InfoText", value); }
        }

        public Visibility InfoTextVisibility
        {
            get { return GetValue<Visibility>("InfoTextVisibility", Visibility.Visible); }
            set { SetValue("InfoTextVisibility", value); }
        }

        #endregion // DialogProperties

        #endregion // Properties

        #region SalT Methods

        /// <summary>
        /// Rejects a candidate that has any non-digit in digit mode, that steps by the same +1 or
        /// -1 between every pair of neighbours, that has fewer than three distinct characters, or
        /// whose length is not 4 or 5. For example, "1234" and "9876" fail the step test, "1121"
        /// fails with two distinct characters, and "1357" passes with a single step of 2.
        /// </summary>
        public static Boolean IsValidMobilePassword(String password, Boolean allowDigitsOnly = true)
        {
            if (allowDigitsOnly)
            {
                if (password.Any(c => !char.IsDigit(c)))
                {
                    return false;
                }
            }

            var distinctChars = new List<Char>();
            // steps holds each distinct difference between neighbouring character codes.
            var steps = new List<Int32>();

            for (int i = 0; i < password.Length; i++)
            {
                if (!distinctChars.Contains(password[i]))
                {
                    distinctChars.Add(password[i]);
                }
                if ((i > 0) && (!steps.Contains(password[i] - password[i - 1])))
                {
                    steps.Add(password[i] - password[i - 1]);
                }
            }

            // Only a password with one distinct step of magnitude 1 is rejected here; "1235" has
            // steps 1 and 2 and passes this test.
            if ((steps.Count == 1) && (Math.Abs(steps[0]) == 1))
            {
                return false;
            }

            if (distinctChars.Count < 3)
            {
                return false;
            }

            // An empty string has already failed the distinct-character test above.
            if ((password.Length < 4) || (password.Length > 5))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region ctor

        [ImportingConstructor]
        public PasswordDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            _uiVisualizer = uiVisualizer;

            AddRule("Password",
                    new ValidateRule("EnterPassword",
                                     () =>
                                     {
                                         if (!_doValidate) { return true; }

                                         // An empty password fails only when the options require
                                         // one.
                                         return (!MustEnterPassword || !string.IsNullOrEmpty(Password));
                                     }),
                    new ValidateRule("InvalidPassword",
                                     () =>
                                     {
                                         if (!_doValidate) { return true; }

                                         // The confirmation must equal the password unless
                                         // PasswordVisible is set.
                                         return PasswordVisible || (Password == PasswordValidate);
                                     }),
                    new ValidateRule("EnterDigits",
                                     () =>
                                     {
                                         if (!_doValidate) { return true; }

                                         // The digit rules apply only in digits-only mode, and an
                                         // empty password that is not required passes.
                                         if (!_allowDigitsOnly) { return true; }
                                         if (!MustEnterPassword && string.IsNullOrEmpty(Password)) { return true; }
                                         return Password.All(char.IsDigit) && IsValidMobilePassword(Password, true);
                                     })

                    );

            AddRule("PasswordValidate",
                new ValidateRule("InvalidPassword",
                                 () =>
                                 {
                                     if (!_doValidate) { return true; }

                                     return PasswordVisible || (PasswordValidate == Password);
                                 })
                    );

            View = new PasswordDialog();
            View.DataContext = this;

        }
        #endregion

        #region public methods

        public void Init(string infoText, PasswordOptions passwordOptions, int maxPasswordLength, bool allowDigitsOnly = false)
        {
            // An empty info text collapses its area; a non-empty one leaves the visibility
            // unchanged rather than setting it back to visible.
            if (String.IsNullOrEmpty(infoText))
            {
                InfoTextVisibility = Visibility.Collapsed;
            }
            InfoText = infoText;
            _passwordOptions = passwordOptions;
            _maxLength = maxPasswordLength;
            _allowDigitsOnly = allowDigitsOnly;
            // MaxLength reads a plain field, so its change has to be raised by hand for the view
            // to pick up the new limit.
            NotifyPropertyChanged("MaxLength");

            _doValidate = true;
        }

        public bool IsValid()
        {
            _doValidate = true;
            var isValid = base.Validate("Password", "PasswordValidate");
            // cause error display
            NotifyPropertyChanged("Password");
            NotifyPropertyChanged("PasswordValidate");

            // Validation is switched off again, so every rule passes until the next IsValid call,
            // even though Init had turned it on.
            _doValidate = false;
            return isValid;
        }

        #endregion

    }
}
