using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// NonShared creation means each dialog gets a new instance, so every flag starts from its
    /// default.
    /// </summary>
    [Export(typeof(ISelectPropertiesDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectPropertiesDialogViewModel : ViewModel,
    ISelectPropertiesDialogViewModel, IDialogViewModel
    {
        public Control View { get; private set; }
        
        public ApplicationControlRuleItemViewModel Model
        {
            get { return GetValue<ApplicationControlRuleItemViewModel>(); }
            private set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Every flag setter follows the same steps: compare, store, then notify by name. Setting a
        /// flag to the value it already has raises no event.
        /// </summary>
        private bool _useName = true;
        public bool UseName {
            get { return _useName; }
            set
            {
                if (value != _useName)
                {
                    _useName = value;
                    NotifyPropertyChanged(new[] { "UseName" });
                }
            }
        }

        private bool _useMD5 = true;
        public bool UseMD5
        {
            get { return _useMD5; }
            set
            {
                if (value != _useMD5)
                {
                    _useMD5 = value;
                    NotifyPropertyChanged(new[] { "UseMD5" });
                }
            }
        }

        private bool _useProductName = true;
        public bool UseProductName
        {
            get { return _useProductName; }
            set
            {
                if (value != _useProductName)
                {
                    _useProductName = value;
                    NotifyPropertyChanged(new[] { "UseProductName" });
                }
            }
        }

        private bool _useCopyright;
        public bool UseCopyright
        {
            get { return _useCopyright; }
            set
            {
                if (value != _useCopyright)
                {
                    _useCopyright = value;
                    NotifyPropertyChanged(new[] { "UseCopyright" });
                }
            }
        }

        private bool _useVersion;
        public bool UseVersion
        {
            get { return _useVersion; }
            set
            {
                if (value != _useVersion)
                {
                    _useVersion = value;
                    NotifyPropertyChanged(new[] { "UseVersion" });
                }
            }
        }

        /// <summary>
        /// The view is created and bound here, so View is ready before Init is called.
        /// </summary>
        public SelectPropertiesDialogViewModel()
        {
            View = new SelectPropertiesDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Only keeps the model; none of the flags is read from it or reset.
        /// </summary>
        public void Init(ApplicationControlRuleItemViewModel model)
        {
            Model = model;
        }

    }
}
