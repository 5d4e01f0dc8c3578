/*
 * Holds the view models behind the web content policy editor. WebContentCategoryItemViewModel
 * wraps one category item and looks up its localized name and description by tag when it is
 * constructed. WebContentSettingsViewModel wraps WebContentSettings, and on first read it builds a
 * sorted category list and an observable list of address entries; changes to that list are written
 * back to the settings item. It also derives whether the HTTP audit warning is shown.
 * WhiteBlacklistItemDialogViewModel backs a dialog for one white- or blacklist entry: Init loads
 * tenants, existing entries and field values, and IsValid checks the address against a format rule
 * and a duplicate rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs;
using AdminResx = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using AdminResources = Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    public sealed class WebContentCategoryItemViewModel : ViewModel
    {
        /// <summary>
        /// CategoryTag, IsEnabled and IsConflict read through this field, so it must be set before
        /// any of them is read. The constructor assigns it first for that reason.
        /// </summary>
        private WebContentCategoryItem _webContentCategoryItem;

        public WebContentCategoryItem WebContentCategoryItem
        {
            get { return _webContentCategoryItem; }
            set
            {
                if (_webContentCategoryItem != value)
                {
                    _webContentCategoryItem = value;
                    NotifyPropertyChanged(nameof(WebContentCategoryItem));
                }
            }
        }

        /// <summary>
        /// Kept by the base class's GetValue/SetValue rather than on the wrapped item, so setting
        /// it does not change the item.
        /// </summary>
        public string CategoryName
        {
            get { return GetValue<string>(nameof(CategoryName)); }
            set { SetValue(nameof(CategoryName), value); }
        }

        public string CategoryTag
        {
            get { return _webContentCategoryItem.CategoryTag; }
            set 
            {
                if (_webContentCategoryItem.CategoryTag != value)
                {
                    _webContentCategoryItem.CategoryTag = value;
                    NotifyPropertyChanged(nameof(CategoryTag));
                }
            }
        }

        public string AutomationId
        {
            // For example, tag "News" gives "webContentCat_News".
            get { return "webContentCat_" + CategoryTag; }
        }

        public string Description
        {
            get { return GetValue<string>(nameof(Description)); }
            set { SetValue(nameof(Description), value); }
        }

        public bool? IsEnabled
        {
            get { return _webContentCategoryItem.IsEnabled; }
            set
            {
                if (_webContentCategoryItem.IsEnabled != value)
                {
                    _webContentCategoryItem.IsEnabled = value;
                    NotifyPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        public bool? IsConflict
        {
            get { return _webContentCategoryItem.IsConflict; }
            set
            {
                if (_webContentCategoryItem.IsConflict != value)
                {
                    _webContentCategoryItem.IsConflict = value;
                    NotifyPropertyChanged(nameof(IsConflict));
                }
            }
        }

        public WebContentCategoryItemViewModel(WebContentCategoryItem item)
        {
            // This has to come before the lookups below, because CategoryTag reads the item.
            _webContentCategoryItem = item;
            // Resource keys are built from the tag. For example, tag "News" looks up
            // "WebContentCategories.NewsName" and "WebContentCategories.NewsDescription".
            CategoryName = ResHelper<AdminResx>.Get("WebContentCategories." + CategoryTag + "Name");
            Description = ResHelper<AdminResx>.Get("WebContentCategories." + CategoryTag + "Description");
        }
    }

    public class WebContentSettingsViewModel : ViewModelBase
    {
        private WebContentSettings _webContentSettings;
        /// <summary>
        /// Built on the first read of Categories and returned as is afterwards.
        /// </summary>
        private List<WebContentCategoryItemViewModel> _categories;
        /// <summary>
        /// Built on the first read of ListItems. From then on it is the editable source for the
        /// settings' ListItems.
        /// </summary>
        private ObservableCollectionEx<ContentControlListEntryViewModel> _listItems;
        /// <summary>
        /// Used to resolve a display name for each list entry from its TenantId.
        /// </summary>
        private readonly IEnumerable<Admin.Database.Infrastructure.Tenant.TenantItem> _tenantItems;

        public WebContentSettings WebContentSettingsItem
        {
            get { return _webContentSettings; }
            set
            {
                if (_webContentSettings != value)
                {
                    _webContentSettings = value;
                    NotifyPropertyChanged(nameof(WebContentSettingsItem));
                }
            }
        }
        public bool? AskNotify
        {
            get { return _webContentSettings.AskNotify; }
            set
            {
                if (_webContentSettings.AskNotify != value)
                {
                    _webContentSettings.AskNotify = value;
                    NotifyPropertyChanged(nameof(AskNotify));
                }
            }
        }
        public bool? AuditHttp
        {
            get { return _webContentSettings.AuditHttp; }
            set
            {
                if (_webContentSettings.AuditHttp != value)
                {
                    _webContentSettings.AuditHttp = value;
                    NotifyPropertyChanged(nameof(AuditHttp), nameof(AuditHttpWarningVisibility));
                }
            }
        }

        /// <summary>
        /// Visible only when AuditHttp is not true (false or null) and Settings holds a value other
        /// than None. For example, AuditHttp false with a non-None Settings value is Visible;
        /// AuditHttp null with Settings null is Collapsed. The AuditHttp and Settings setters both
        /// raise this name because the value depends on them.
        /// </summary>
        public Visibility AuditHttpWarningVisibility
        {
            get
            {
                return AuditHttp == true 
                    ? Visibility.Collapsed
                    : Settings == Server.Infrastructure.Models.UserType.None || !Settings.HasValue ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public List<WebContentCategoryItemViewModel> Categories
        {
            get
            {
                if (_categories == null)
                {
                    // A null category list on the settings yields an empty list rather than null.
                    if (_webContentSettings.Categories != null)
                    {
                        _categories =
                            _webContentSettings.Categories.Select(o => new WebContentCategoryItemViewModel(o)).ToList();
                    }
                    else
                    {
                        _categories = new List<WebContentCategoryItemViewModel>();
                    }

                    // Entries tagged "*NOCAT*" sort ahead of all others. When a is "*NOCAT*" and b
                    // is not, the comparer returns -1. All remaining pairs are ordered by
                    // CategoryName with string CompareTo.
                    _categories.Sort((a, b) => {
                                             if (a.CategoryTag != "*NOCAT*" && b.CategoryTag == "*NOCAT*") return 1;
                                             if (a.CategoryTag == "*NOCAT*" && b.CategoryTag != "*NOCAT*") return -1;
                                             if (a.CategoryTag == "*NOCAT*" && b.CategoryTag == "*NOCAT*") return 0;
                                             return a.CategoryName.CompareTo(b.CategoryName);
                                         });
                }
                return _categories;
            }
        }

        public ObservableCollectionEx<ContentControlListEntryViewModel> ListItems
        {
            get
            {
                if (_listItems == null)
                {
                    if (_webContentSettings.ListItems != null)
                    {
                        // Each entry's TenantName is resolved once, at creation, from its TenantId
                        // against the tenant items passed to the constructor.
                        _listItems = new ObservableCollectionEx<ContentControlListEntryViewModel>(_webContentSettings.ListItems.Select(item =>
                        {
                            var vm = new ContentControlListEntryViewModel(item);
                            vm.TenantName = new TenantNameConverter().GetNameFromTenants(vm.TenantId, _tenantItems);
                            return vm;
                        }));
                    }
                    else
                    {
                        _listItems = new ObservableCollectionEx<ContentControlListEntryViewModel>();
                    }

                    // Subscribed once, when the collection is created. On any collection change,
                    // the settings' ListItems is replaced with a new list of the underlying
                    // entries in their current order, which keeps the settings item in step with
                    // adds, removes and moves.
                    _listItems.CollectionChanged += (a, b) =>
                    {
                        _webContentSettings.ListItems =
                            _listItems.Select(item => item.ContentControlListEntry).ToList();
                    };
                }
                return _listItems;
            }
        }

        public Server.Infrastructure.Models.UserType? Settings
        {
            get { return _webContentSettings.Settings; }
            set
            {
                if (_webContentSettings.Settings != value)
                {
                    _webContentSettings.Settings = value;
                    // AuditHttpWarningVisibility is raised as well, because it is derived from
                    // this value.
                    NotifyPropertyChanged(nameof(Settings), nameof(AuditHttpWarningVisibility));
                }
            }
        }

        /// <summary>
        /// The item must not be null, since nearly every property dereferences it.
        /// </summary>
        public WebContentSettingsViewModel(WebContentSettings item, IEnumerable<Admin.Database.Infrastructure.Tenant.TenantItem> tenantItems) 
        {
            _webContentSettings = item;
            _tenantItems = tenantItems;
        }
    }

    /// <summary>
    /// Non-shared creation gives each import a fresh instance, and with it a fresh dialog view.
    /// </summary>
    [Export(typeof(IWhiteBlacklistItemDialogViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class WhiteBlacklistItemDialogViewModel : ValidationViewModel, IWhiteBlacklistItemDialogViewModel, IDialogViewModel
    {
        /// <summary>
        /// The entries the duplicate rule checks against. It is empty until Init fills it.
        /// </summary>
        private readonly List<ContentControlListEntry> _existingEntries = new List<ContentControlListEntry>();

        /// <summary>
        /// Only whitelist and blacklist are offered as list types.
        /// </summary>
        public ObservableCollection<Server.Infrastructure.Models.TabProfile.Type> ListTypeCollection { get; } =
            new ObservableCollection<Server.Infrastructure.Models.TabProfile.Type>
            {
                Server.Infrastructure.Models.TabProfile.Type.Whitelist,
                Server.Infrastructure.Models.TabProfile.Type.Blacklist
            };

        public ObservableCollection<Admin.Database.Infrastructure.Tenant.TenantItem> Tenants { get; } = new ObservableCollection<Admin.Database.Infrastructure.Tenant.TenantItem>();

        public WhiteBlacklistItemDialogViewModel()
        {
            AddRule(nameof(Address), new ValidateRule("ParseError", () => !string.IsNullOrEmpty(Address)
                                                                                       && !Address.StartsWith("http:", System.StringComparison.OrdinalIgnoreCase)
                                                                                       && !Address.StartsWith("https:", System.StringComparison.OrdinalIgnoreCase)
                                                                                       && !Address.Contains("/")));
            // Fails when an existing entry has a Url matching Address and its TenantId, with null
            // treated as 0, equals SelectedTenantId. The same address under a different tenant is
            // therefore accepted.
            AddRule(nameof(Address), new ValidateRule("ErrorDuplicateUrl", () => !_existingEntries.Any(entry => entry.Url.EqualsI(Address) && entry.TenantId.GetValueOrDefault() == SelectedTenantId)));

            // The view is created here with this instance as its DataContext, so each dialog
            // instance owns its own view.
            View = new WhiteBlacklistItemDialog();
            View.DataContext = this;
        }

        public string Comment
        {
            // Returns an empty string until a comment is set.
            get { return GetValue(nameof(Comment), string.Empty); }
            set { SetValue(nameof(Comment), value); }
        }

        public DateTime? DateAdded
        {
            get { return GetValue<DateTime?>(nameof(DateAdded)); }
            set { SetValue(nameof(DateAdded), value); }
        }

        /// <summary>
        /// These attributes map the rule names registered in the constructor to localized message
        /// keys.
        /// </summary>
        [Rule(typeof(AdminResx), "Common.ParseError", "ParseError")]
        [Rule(typeof(AdminResources), "ContentControlView.ErrorDuplicateUrl", "ErrorDuplicateUrl")]
        public string Address
        {
            get { return GetValue<string>(nameof(Address)); }
            set { SetValue(nameof(Address), value); }
        }

        public Server.Infrastructure.Models.TabProfile.Type ListType
        {
            // Defaults to Blacklist until Init assigns a type.
            get { return GetValue(nameof(ListType), Server.Infrastructure.Models.TabProfile.Type.Blacklist); }
            set { SetValue(nameof(ListType), value); }
        }


        public long SelectedTenantId
        {
            // Defaults to 0 when Init finds no tenants. That matches existing entries whose
            // TenantId is null in the duplicate rule.
            get { return GetValue<long>(nameof(SelectedTenantId)); }
            set { SetValue(nameof(SelectedTenantId), value); }
        }

        public void Init(string address, string comment, DateTime? dateAdded, Server.Infrastructure.Models.TabProfile.Type listType,
                         IEnumerable<Admin.Database.Infrastructure.Tenant.TenantItem> tenants, 
                         IEnumerable<Admin.Database.Infrastructure.PolicyManager.ContentControlListEntry> existingEntries)
        {
            // IsTenantSelectionVisible depends on the tenant count and has no setter of its own,
            // so its change is raised right after the tenants are replaced.
            Tenants.ReplaceRange(tenants);
            NotifyPropertyChanged(nameof(IsTenantSelectionVisible));

            if (Tenants?.Any() ?? false)
            {
                // The tenant with the lowest Id is preselected. For example, Ids 7, 3 and 5 select
                // 3.
                SelectedTenantId = Tenants.OrderBy(item => item.Id).First().Id;
            }

            // Loaded before Address is assigned, so the duplicate rule sees the current entries.
            _existingEntries.ReplaceRange(existingEntries);

            Address = address;
            Comment = comment;
            DateAdded = dateAdded;
            ListType = listType;
            // Cleared last, after every field assignment above.
            IsDirtyValidation = false;
        }

        public System.Windows.Controls.Control View { get; }

        public bool IsTenantSelectionVisible
        {
            // Shown only when there is more than one tenant; with a single tenant, Init has
            // already selected it.
            get { return Tenants.Count > 1; }
        }

        public bool IsValid()
        {
            // Only Address is validated, which runs both its format rule and its duplicate rule.
            return Validate(new[] { nameof(Address) });
        }
    }
}
