/*
 * Collects the name, comment, tenant and initial rule selection for a new rule set. Init fills the
 * tenant list and picks the tenant with the lowest Id as the default. It also stores the existing
 * names for the uniqueness rule and splits the (rule, selected) pairs into all items and
 * pre-selected items. IsValid checks only Name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    [Export(typeof(INewRuleSetDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewRuleSetDialogViewModel : ValidationViewModel, INewRuleSetDialogViewModel
    {
        public ObservableCollectionEx<FirewallRuleViewModel> Items { get; } = new ObservableCollectionEx<FirewallRuleViewModel>();

        public ObservableCollectionEx<FirewallRuleViewModel> SelectedItems { get; } = new ObservableCollectionEx<FirewallRuleViewModel>();

        public ObservableCollection<TenantItem> Tenants { get; } = new ObservableCollection<TenantItem>();

        private readonly List<string> _existingNames = new List<string>();

        public NewRuleSetDialogViewModel()
        {
            // Name passes only when ContainsI finds it absent from the names given to Init.
            AddRule(nameof(Name), new ValidateRule(() => !_existingNames.ContainsI(Name)));
            View = new NewRuleSetDialog {DataContext = this};
        }

        public bool StealthModeActive
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        [Rule(typeof(Resources.Res), "RuleSetsView.NameExistsError")]
        public string Name
        {
            // Until set, the name defaults to the localized dialog title.
            get { return GetValue(ResHelper<Resources.Res>.Get("NewRuleSetDialog.Title")); }
            set { SetValue(value); }
        }

        public string Comment
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public long SelectedTenantId
        {
            get { return GetValue<long>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The tenant selector appears only with more than one tenant; Init raises the change after
        /// replacing the list.
        /// </summary>
        public bool IsTenantSelectionVisible => Tenants.Count > 1;

        public Control View { get; }

        public bool IsValid()
        {
            return base.Validate(nameof(Name));
        }

        public void Init(IEnumerable<string> existingNames, IEnumerable<TenantItem> tenants, IEnumerable<ItemPair<FirewallRuleViewModel, bool>> rules)
        {
            Tenants.ReplaceRange(tenants);

            NotifyPropertyChanged(nameof(IsTenantSelectionVisible));
            // With no tenants, SelectedTenantId is not assigned here.
            if (Tenants?.Any() == true)
                SelectedTenantId = Tenants.OrderBy(item => item.Id).First().Id;

            this._existingNames.ReplaceRange(existingNames);

            // The pairs are materialized once because they are enumerated twice below.
            var pairs = rules.ToList();

            Items.AddRange(pairs.Select(item => item.Key));
            // Only pairs whose flag is true are added to SelectedItems; the same view model
            // instances appear in Items.
            SelectedItems.AddRange(pairs.Where(item => item.Value).Select(item => item.Key));
        }
    }
}
