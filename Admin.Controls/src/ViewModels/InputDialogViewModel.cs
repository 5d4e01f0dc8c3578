/*
 * Dialog view model that asks for a single string. MEF hands out a new instance for each import.
 * Each instance builds its own InputDialog bound to itself. Callers call Init with prompt text, an
 * initial value and an optional predicate, then show View, then call IsValid, which checks
 * InputText against the rule that Init registered.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IInputDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class InputDialogViewModel : ValidationViewModel, IInputDialogViewModel
    {
        #region public properties
        public Control View { get; private set; }
        private string _infoText;
        public string InfoText
        {
            get { return _infoText; }
            private set
            {
                if (_infoText != value)
                {
                    _infoText = value;
                    NotifyPropertyChanged("InfoText");
                }
            }
        }

        private string _inputText;
        [Rule(typeof(Res), "Common.ParseError")]
        public string InputText
        {
            get { return _inputText; }
            set
            {
                if (_inputText != value)
                {
                    _inputText = value;
                    NotifyPropertyChanged("InputText");
                }
            }
        }
        #endregion

        #region ctor & public methods
        public InputDialogViewModel()
        {
            View = new InputDialog();
            View.DataContext = this;
        }

        public void Init(string info, string input, Func<string, bool> rule = null)
        {
            InputText = input;
            InfoText = info;
            // A caller's predicate gets the current InputText every time the rule runs. With no
            // predicate, the rule only requires a non-empty string, so null or "" fails.
            if (rule != null)
            {
                AddRule("InputText", new ValidateRule(() => rule(InputText)));
            }
            else
            {
                AddRule("InputText", new ValidateRule(() => !String.IsNullOrEmpty(InputText)));
            }
            IsDirtyValidation = false;
        }

        /// <summary>
        /// Evaluates the rule registered for InputText. Init must have run first, or this instance
        /// has added no rule.
        /// </summary>
        public bool IsValid()
        {
            return Validate("InputText");
        }
        #endregion
    }
}
