/*
 * Wraps a FirewallSettings object for binding: most properties read and write straight through to
 * it and raise a change notice only when the value really differs. Swapping the whole Settings
 * object re-raises every pass-through property. RuleSetName and OffsiteRuleSetName live only in
 * this view model, so a swap leaves them untouched. ReportBlockedAppsString and
 * UserMayDeactivateFirewallString turn the nullable flags into resource text and are re-raised
 * together with their flags.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// ViewModel for firewall settings based on <see cref="FirewallSettings"/>
    /// </summary>
    public sealed class FirewallSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// backing field for <see cref="Settings"/>
        /// </summary>
        private FirewallSettings _settings;

        /// <summary>
        /// Access to value
        /// </summary>
        public FirewallSettings Settings
        {
            // Returns the wrapped object itself, so edits made through this view model are visible
            // to anyone holding it.
            get { return _settings; }
            set
            {
                // Only a different instance counts as a change. Swapping it raises
                // "RuleSetViewItem" and every property that reads through to the settings.
                if (!ReferenceEquals(_settings, value))
                {
                    _settings = value;
                    NotifyPropertyChanged("RuleSetViewItem");
                    // The rule set names are not raised here, since they are fields of this view
                    // model and not of the settings, so a swap leaves them as they were.
                    NotifyPropertyChanged(nameof(Settings), nameof(EnableFirewall));
                    NotifyPropertyChanged(nameof(EnableOffsiteConfig), nameof(EnableOffsiteConfigChange));
                    NotifyPropertyChanged(nameof(ReportBlockedApps), nameof(ReportBlockedAppsString));
                    NotifyPropertyChanged(nameof(UserMayDeactivateFirewall), nameof(UserMayDeactivateFirewallString));
                    NotifyPropertyChanged(nameof(FirewallProfile), nameof(OffsiteProfile));
                }
            }
        }

        /// <summary>
        /// Access to property
        /// </summary>
        public bool? EnableFirewall
        {
            get { return _settings.EnableFirewall; }
            set
            {
                // Lifted comparison on bool?: null, false and true are three distinct values, so
                // switching null to false counts as a change.
                if (_settings.EnableFirewall != value)
                {
                    _settings.EnableFirewall = value;
                    NotifyPropertyChanged(nameof(EnableFirewall));
                }
            }
        }

        /// <summary>
        /// Access to property
        /// </summary>
        public bool? EnableOffsiteConfig
        {
            get { return _settings.EnableOffsiteConfig; }
            set
            {
                // Same pattern as EnableFirewall: write through, then notify only this property.
                if (_settings.EnableOffsiteConfig != value)
                {
                    _settings.EnableOffsiteConfig = value;
                    NotifyPropertyChanged(nameof(EnableOffsiteConfig));
                }
            }
        }

        /// <summary>
        /// Access to property
        /// </summary>
        public bool? EnableOffsiteConfigChange
        {
            get { return _settings.EnableOffsiteConfigChange; }
            set
            {
                if (_settings.EnableOffsiteConfigChange != value)
                {
                    _settings.EnableOffsiteConfigChange = value;
                    NotifyPropertyChanged(nameof(EnableOffsiteConfigChange));
                }
            }
        }

        /// <summary>
        /// Access to property
        /// </summary>
        public bool? ReportBlockedApps
        {
            // Null means unset; the text form treats it like false, because it checks only for
            // true.
            get { return _settings.ReportBlockedApps; }
            set
            {
                if (_settings.ReportBlockedApps != value)
                {
                    _settings.ReportBlockedApps = value;
                    // The text property is derived from this flag, so both are raised.
                    NotifyPropertyChanged(nameof(ReportBlockedApps), nameof(ReportBlockedAppsString));
                }
            }
        }

        /// <summary>
        /// Access to property
        /// </summary>
        public bool? UserMayDeactivateFirewall
        {
            // UserMayDeactivateFirewallString shows the NotBlocked text only for true; false and
            // null both give Blocked.
            get { return _settings.UserMayDeactivateFirewall; }
            set
            {
                if (_settings.UserMayDeactivateFirewall != value)
                {
                    _settings.UserMayDeactivateFirewall = value;
                    // UserMayDeactivateFirewallString depends on this flag, so it is raised with
                    // it.
                    NotifyPropertyChanged(nameof(UserMayDeactivateFirewall), nameof(UserMayDeactivateFirewallString));
                }
            }
        }

        /// <summary>
        /// Access to property
        /// </summary>
        public int? FirewallProfile
        {
            get { return _settings.FirewallProfile; }
            set
            {
                if (_settings.FirewallProfile != value)
                {
                    _settings.FirewallProfile = value;
                    NotifyPropertyChanged(nameof(FirewallProfile));
                    // Lifted comparison: null is not less than 1, so clearing the profile leaves
                    // OffsiteProfile alone, while 0 or any negative value resets it to -1 through
                    // its setter, which raises its own notification; for example FirewallProfile 0
                    // with OffsiteProfile 2 leaves OffsiteProfile at -1.
                    if (FirewallProfile < 1)
                        OffsiteProfile = -1;
                }
            }
        }

        /// <summary>
        /// Access to property
        /// </summary>
        public int? OffsiteProfile
        {
            // Besides direct assignment, FirewallProfile writes -1 here whenever it is set below
            // 1.
            get { return _settings.OffsiteProfile; }
            set
            {
                if (_settings.OffsiteProfile != value)
                {
                    _settings.OffsiteProfile = value;
                    NotifyPropertyChanged(nameof(OffsiteProfile));
                }
            }
        }

        /// <summary>
        /// backing field for <see cref="RuleSetName"/>
        /// </summary>
        private string _ruleSetName;

        /// <summary>
        /// Name of rule set
        /// </summary>
        public string RuleSetName
        {
            get { return _ruleSetName; }
            set
            {
                // Ordinal string comparison; null and empty count as different values.
                if (_ruleSetName != value)
                {
                    _ruleSetName = value;
                    NotifyPropertyChanged(nameof(RuleSetName));
                }
            }
        }

        /// <summary>
        /// backing field for <see cref="OffsiteRuleSetName"/>
        /// </summary>
        private string _offsiteRuleSetName;

        /// <summary>
        /// Name of offsite rule set
        /// </summary>
        public string OffsiteRuleSetName
        {
            get { return _offsiteRuleSetName; }
            set
            {
                // Like RuleSetName, this value is kept here and not written to the settings.
                if (_offsiteRuleSetName != value)
                {
                    _offsiteRuleSetName = value;
                    NotifyPropertyChanged(nameof(OffsiteRuleSetName));
                }
            }
        }

        /// <summary>
        /// Text representation for <see cref="ReportBlockedApps"/>
        /// </summary>
        public string ReportBlockedAppsString => ReportBlockedApps == true ? ResHelper<Res>.Get("OverviewView.Report") : ResHelper<Res>.Get("OverviewView.NoReport");

        /// <summary>
        /// Text representation for <see cref="UserMayDeactivateFirewall"/>
        /// </summary>
        public string UserMayDeactivateFirewallString => UserMayDeactivateFirewall == true ? ResHelper<Res>.Get("OverviewView.NotBlocked") : ResHelper<Res>.Get("OverviewView.Blocked");

        /// <summary>
        /// ctor from <see cref="FirewallSettings"/>
        /// </summary>
        public FirewallSettingsViewModel(FirewallSettings item)
        {
            // Stored as is; every pass-through getter dereferences it, so the item must not be
            // null before a binding reads it.
            _settings = item;
        }
    }
}
