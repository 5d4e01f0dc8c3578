/*
 * Holds the choice of which kind of rule to create, file, folder or vendor, for a dialog view
 * bound to this instance. Init decides through EnableVendor whether the vendor option is offered.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    [Export(typeof(INewRuleDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewRuleDialogViewModel : ViewModel, INewRuleDialogViewModel
    {
        public enum RuleType
        {
            /// <summary>
            /// With File set to 0, the values are 0, 1 and 2 in declaration order.
            /// </summary>
            File = 0,
            Folder,
            Vendor
        }

        /// <summary>
        /// A new dialog starts with File selected.
        /// </summary>
        private RuleType _type = RuleType.File;

        public Control View { get; private set; }

        public RuleType Type
        {
            get { return _type; }
            set
            {
                if (value != _type)
                {
                    _type = value;
                    NotifyPropertyChanged(nameof(Type));
                }
            }
        }

        public bool EnableVendor
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public NewRuleDialogViewModel()
        {
            // The view is created with this instance as its DataContext, so its bindings resolve
            // here.
            View = new NewRuleDialog { DataContext = this };
        }

        public void Init(bool enableVendor)
        {
            // Stored as a notifying value, so the bound view updates when Init runs after
            // construction.
            EnableVendor = enableVendor;
        }
    }
}
