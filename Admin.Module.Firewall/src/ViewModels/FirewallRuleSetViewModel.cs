using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// ViewModel for rules based on <see cref="FirewallRuleSet"/>
    /// </summary>
    public sealed class FirewallRuleSetViewModel : ViewModelBase
    {
        /// <summary>
        /// backing field for <see cref="RuleSet"/>
        /// </summary>
        private FirewallRuleSet _ruleSet;

        public IDParam IDParam => _ruleSet.IDParam;

        /// <summary>
        /// Access to value
        /// </summary>
        public FirewallRuleSet RuleSet
        {
            get { return _ruleSet; }
            set
            {
                // Uses FirewallRuleSet's Equals. Assigning a new set rebuilds Rules from it, and
                // later collection changes write into the new set, because the handler reads the
                // field.
                if (_ruleSet.Equals(value))
                    return;

                _ruleSet = value;
                if (_ruleSet.Rules != null)
                    Rules.ReplaceRange(_ruleSet.Rules.Select(r => new FirewallRuleViewModel(r)).ToList());
                NotifyPropertyChanged(nameof(RuleSet));
            }
        }

        /// <summary>
        /// Access to value
        /// </summary>
        public string Comment
        {
            get { return _ruleSet.Comment; }
            set
            {
                // Null, empty or whitespace input is ignored, so the comment cannot be cleared
                // through this property.
                if (_ruleSet.Comment == value || string.IsNullOrWhiteSpace(value))
                    return;

                _ruleSet.Comment = value;
                NotifyPropertyChanged(nameof(Comment));
            }
        }

        /// <summary>
        /// Access to value
        /// </summary>
        public string Name
        {
            get { return _ruleSet.Name; }
            set
            {
                // Null, empty or whitespace input is ignored, so the name cannot be cleared
                // through this property.
                if (_ruleSet.Name == value || string.IsNullOrWhiteSpace(value))
                    return;

                _ruleSet.Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Access to value
        /// </summary>
        public long TenantId => _ruleSet.TenantId;

        /// <summary>
        /// Access to value
        /// </summary>
        public int? ID
        {
            get { return _ruleSet.ID; }
            set
            {
                if (_ruleSet.ID == value)
                    return;

                _ruleSet.ID = value;
                NotifyPropertyChanged(nameof(ID));
            }
        }

        /// <summary>
        /// Access to value
        /// </summary>
        public bool StealthModeActive
        {
            get { return _ruleSet.StealthModeActive; }
            set
            {
                if (_ruleSet.StealthModeActive == value)
                    return;

                _ruleSet.StealthModeActive = value;
                NotifyPropertyChanged(nameof(StealthModeActive));
            }
        }

        /// <summary>
        /// Alias for <see cref="RuleSet"/>'s rules
        /// </summary>
        public ObservableCollectionEx<FirewallRuleViewModel> Rules { get; } = new ObservableCollectionEx<FirewallRuleViewModel>();

        /// <summary>
        /// ctor from <see cref="FirewallRuleSet"/>
        /// </summary>
        public FirewallRuleSetViewModel(FirewallRuleSet ruleSet)
        {
            _ruleSet = ruleSet;
            if (_ruleSet.Rules != null)
                Rules.ReplaceRange(_ruleSet.Rules.Select(r => new FirewallRuleViewModel(r)));

            Rules.CollectionChanged += (sender, args) =>
            {
                // Each change rebuilds the model's rule list in full, in the order of the view
                // collection. A set without a list gets one.
                _ruleSet.Rules ??= new List<FirewallRule>();
                _ruleSet.Rules.Clear();
                _ruleSet.Rules.AddRange(Rules.Select(r => r.FirewallRule));
            };
        }
    }
}
