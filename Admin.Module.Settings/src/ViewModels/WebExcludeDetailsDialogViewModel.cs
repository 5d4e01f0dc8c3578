/*
 * View model for a dialog that edits a web exclusion entry. It wraps a WebWhitelistItemViewModel,
 * exposes its URL as Address, and offers the tenants passed to Init for selection. The constructor
 * registers the Address rule and creates the dialog view bound to this instance. Init must run
 * before Address or TenantId is set, because both setters write straight into Model. The Address
 * rule only takes effect while IsValid is running.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using RuleAttribute = Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels.RuleAttribute;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    [Export(typeof(IWebExcludeDetailsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WebExcludeDetailsDialogViewModel : ValidationViewModel, IWebExcludeDetailsDialogViewModel
    {
        private bool _doValidate;
        private long? _tenantId;

        public Control View { get; private set; }

        public WebWhitelistItemViewModel Model
        {
            get { return GetValue<WebWhitelistItemViewModel>("Model"); }
             set { SetValue("Model", value); }
        }

        public WebExcludeDetailsDialogViewModel()
        {
            AddRule("Address", new ValidateRule(() => !_doValidate || !(string.IsNullOrEmpty(Address) ||  Address.StartsWith("http://",StringComparison.OrdinalIgnoreCase) ||  Address.StartsWith("https://",StringComparison.OrdinalIgnoreCase))
                                                    ));
            View = new WebExcludeDetailsDialog();
            View.DataContext = this;
        }

        public bool IsTenantSelectionVisible
        {
            // The selector appears only when there are two or more tenants, so a single tenant is
            // never offered as a choice.
            get {return AvailableTenants != null && AvailableTenants.Count > 1; }
        }

        public ObservableCollection<TenantItem> AvailableTenants
        {
            get { return GetValue("AvailableTenants", new ObservableCollection<TenantItem>()); }
            private set { SetValue("AvailableTenants", value); }
        }

        public long? TenantId
        {
            get { return _tenantId; }
            set
            {
                _tenantId = value;
                // This line assumes Model is already set, which Init does before assigning
                // TenantId.
                Model.TenantId = value;
                NotifyPropertyChanged("TenantId");
            }
        }
        
        [Rule(typeof(Res), "Common.ParseError")]
        public string Address
        {
            // The getter tolerates a null Model, but the setter does not.
            get { return Model == null ? string.Empty : Model.Url; }
            set { Model.Url = value; }
        }

        public void Init(WebWhitelistItemViewModel model, TenantItem[] tenants)
        {
            AvailableTenants = new ObservableCollection<TenantItem>(tenants);
            Model = model ?? throw new ArgumentNullException("model");
            NotifyPropertyChanged("Address");
            IsDirtyValidation = false;
            // A model without a tenant gets 0, and the TenantId setter also writes that 0 back
            // into the model.
            if (!model.TenantId.HasValue)
            {
                TenantId = 0;
            }
            else
            {
                TenantId = model.TenantId;
            }
        }

        public bool IsValid()
        {
            // The flag is raised only for this call and cleared after it, so validation triggered
            // elsewhere always passes the Address rule.
            _doValidate = true;
            bool isValid=Validate("Address");
            _doValidate = false;
            return isValid;
        }

    }
}
