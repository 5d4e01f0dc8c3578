/*
 * Backs the dialog for creating or editing a mail group by holding its name, recipient text and
 * chosen tenant. It builds its own MailgroupDialog and sets itself as that view's data context. It
 * is exported to MEF as non-shared, so each import gets a fresh instance. One Init overload loads
 * an existing MailGroupItemViewModel and the other takes only the tenant list, and both use -1 for
 * the tenant root entry appended to the list. IsValid runs the Name and Recipients rules and
 * raises notifications for both.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;


namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IMailgroupDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MailgroupDialogViewModel : ValidationViewModel, IMailgroupDialogViewModel
    {
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IMessenger _messenger;
        private readonly IAdminServiceProvider _adminService;
        private readonly IAdminSettings _settings;
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IModuleContextService _moduleService;

        public System.Windows.Controls.Control View { get; private set; }
        
        
        // PROPERTIES
        public bool IsBusy
        {
            // Kept in the base class's GetValue/SetValue store, defaulting to false.
            get { return GetValue<bool>("IsBusy", false); }
            set { SetValue("IsBusy", value); }
        }

        /// <summary>
        /// The required-value check for Name comes from this attribute rather than from an AddRule
        /// call.
        /// </summary>
        [LocalizableRequired(typeof(Controls.Resources.Res), "MailOptionsDialog.ProvideName")]
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }

        public ObservableCollection<TenantItem> AvailableTenants
        {
            // When no value has been set, the getter supplies a new empty collection as the
            // default.
            get { return GetValue<ObservableCollection<TenantItem>>("AvailableTenants", new ObservableCollection<TenantItem>()); }
            set { SetValue("AvailableTenants", value); }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so the WrongMailFormat rule can split it
        /// before Init assigns a value.
        /// </summary>
        private string _recipients = String.Empty;
        [Rule(typeof(Res), "MailOptionsDialog.ProvideRecipients", "ProvideRecipients")]
        [Rule(typeof(Res), "MailOptionsDialog.WrongMailFormat", "WrongMailFormat")]
        public string Recipients
        {
            get { return _recipients; }
            set
            {
                if (_recipients != value)
                {
                    _recipients = value;
                    NotifyPropertyChanged("Recipients");
                }
            }
        }

        private long? _tenantId;
        public long? TenantId
        {
            get { return _tenantId; }
            set
            {
                _tenantId = value;
                NotifyPropertyChanged("TenantId");
            }
        }

        private bool _isTenantSelectionVisible;
        public bool IsTenantSelectionVisible
        {
            get { return _isTenantSelectionVisible; }
            set
            {
                _isTenantSelectionVisible = value;
                NotifyPropertyChanged("IsTenantSelectionVisible");
            }
        }


        // CONSTRUCTOR
        [ImportingConstructor]
        public MailgroupDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IMessenger messenger, IAdminSettings settings, IAdminServiceSettings serviceSettings, IModuleContextService moduleService)
        {
            _uiVisualizer = uiVisualizer;
            _messenger = messenger;
            _settings = settings;
            _adminService = adminService;
            _serviceSettings = serviceSettings;
            _moduleService = moduleService;

            // Fails when Recipients is null or empty.
            AddRule("Recipients", new ValidateRule("ProvideRecipients", () =>
                                                                        !string.IsNullOrEmpty(Recipients)));

            AddRule("Recipients", new ValidateRule("WrongMailFormat",
                () =>
                {
                    // Splits on semicolons, commas and line breaks, drops empty pieces, and
                    // requires every piece to pass EmailAddressValidator. Pieces are not trimmed.
                    // Example: "first;second,,third" yields three pieces. Empty text yields no
                    // pieces, so All returns true and only ProvideRecipients reports the
                    // emptiness.
                    if (!_recipients.Split(new[] {';', ',', '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries)
                        .All(
                            recipient => EmailAddressValidator.ValidateEmail(recipient)))
                    {
                        return false;
                    }


                    return true;
                }));
            


            // Each instance creates and owns one dialog that is bound to itself.
            View = new MailgroupDialog();
            View.DataContext = this;
        }


        // METHODS
        public void Init(MailGroupItemViewModel mailGroupItemViewModel, TenantItem[] tenants)
        {
            Name = mailGroupItemViewModel.MailGroupName;
            Recipients = mailGroupItemViewModel.Recipients;
            // Tenants are sorted by name before the root entry is appended, so the root entry ends
            // up last.
            AvailableTenants = new ObservableCollection<TenantItem>(tenants.OrderBy(x => x.Name));
            IsDirtyValidation = false;

            // With no tenants, the selector stays hidden and no root entry is added.
            if (AvailableTenants != null && AvailableTenants.Count > 0)
            {
                IsTenantSelectionVisible = true;
                // Id -1 marks the tenant root, the same value given below to groups without a
                // tenant.
                AvailableTenants.Add(new TenantItem()
                {
                    Id = -1,
                    Name = ClientTreeItemToDisplayNameConverter.Convert(Server.Infrastructure.Models.TabNetgroup.NetgroupType.TenantRoot, "TenantRoot")
                });
            }
            
            // A group without a tenant maps to -1 so the selector shows the root entry, and a set
            // tenant id is passed through unchanged.
            if (!mailGroupItemViewModel.TenantId.HasValue)
                TenantId = -1;
            else
                TenantId = mailGroupItemViewModel.TenantId;
        }

        /// <summary>
        /// Used for a new group: no name or recipients are loaded and the tenant starts at the root
        /// entry (-1).
        /// </summary>
        public void Init(TenantItem[] tenants)
        {
            AvailableTenants = new ObservableCollection<TenantItem>(tenants.OrderBy(x => x.Name));

            // tenants.Length equals the count of AvailableTenants at this point, since the
            // collection was just built from that array.
            if (AvailableTenants != null && tenants.Length > 0)
            {
                IsTenantSelectionVisible = true;
                AvailableTenants.Add(new TenantItem()
                {
                    Id = -1,
                    Name = ClientTreeItemToDisplayNameConverter.Convert(Server.Infrastructure.Models.TabNetgroup.NetgroupType.TenantRoot, "TenantRoot")
                });
            }

            TenantId = -1;
        }

        public bool IsValid()
        {
            // Validates both properties first, then notifies for both names so bound controls
            // refresh, and returns the validation result.
            var valid = Validate(new string[] { "Name", "Recipients" });
            NotifyPropertyChanged(new string[] { "Name", "Recipients" });
            return valid;
        }
    }
}
