/*
 * Wraps one FirewallRule for data binding. Each property reads and writes the wrapped rule
 * directly, and each setter returns early on an unchanged value; otherwise it raises change
 * notification for its own name. The pipe-delimited string fields (application names, reference
 * applications, start and end ports) are exposed as lists: split on every read and joined back on
 * every write. Replacing the whole rule through the FirewallRule property raises notification for
 * a fixed set of names. Localized direction and access text and an editability flag are derived
 * from the rule.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    public sealed class FirewallRuleViewModel : ViewModelBase
    {
        #region fields
        /// <summary>
        /// Every member dereferences this field, so the rule given to the constructor must not be
        /// null.
        /// </summary>
        private FirewallRule _firewallRule;
        #endregion

        #region properties

        public FirewallRule FirewallRule
        {
            get { return _firewallRule; }
            set
            {
                // The current rule's Equals decides whether anything changes; a rule it reports as
                // equal is ignored without notification.
                if(_firewallRule.Equals(value))
                    return;
                _firewallRule = value;

                // Only these names are raised on replacement. Bindings to other properties, such
                // as Protocol, Priority or StartEndPort, get no notification when the rule is
                // swapped.
                NotifyPropertyChanged("FirewallRule", "AccessString", "Access", "Active", "DirectionString", "Direction", "Description", "Name", "IsEditable");
            }
        }

        public TabPolicy.Access Access
        {
            get { return _firewallRule.Access; }
            set
            {
                if (_firewallRule.Access == value)
                    return;
                _firewallRule.Access = value;
                NotifyPropertyChanged("Access");
            }
        }

        public bool Active
        {
            get { return _firewallRule.Active; }
            set
            {
                if (_firewallRule.Active == value)
                    return;
                _firewallRule.Active = value;
                NotifyPropertyChanged("Active");
            }
        }

        public List<string> ApplicationNames
        {
            get
            {
                // A null field reads as an empty list, and empty entries are dropped. For example,
                // "a.exe||b.exe|" gives [a.exe, b.exe]. A new list is built on each read, so
                // editing it in place does not change the rule.
                return (_firewallRule.ApplicationNames ?? string.Empty)
                    .Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            set
            {
                // Compared with UnorderedSequenceEqual against the current list. When that reports
                // equal, nothing is written and no notification is raised.
                if (ApplicationNames.UnorderedSequenceEqual(value))
                    return;
                // Written back as a single string joined with '|'.
                _firewallRule.ApplicationNames = value.Join("|");
                NotifyPropertyChanged("ApplicationNames");
            }
        }

        public Days Days
        {
            get { return _firewallRule.Days; }
            set
            {
                if (_firewallRule.Days == value)
                    return;
                _firewallRule.Days = value;
                NotifyPropertyChanged("Days");
            }
        }

        public string Description
        {
            get { return _firewallRule.Description; }
            set
            {
                if (_firewallRule.Description == value)
                    return;
                _firewallRule.Description = value;
                NotifyPropertyChanged("Description");
            }
        }

        public TabPolicy.Direction Direction
        {
            get { return _firewallRule.Direction; }
            set
            {
                if (_firewallRule.Direction == value)
                    return;
                _firewallRule.Direction = value;
                NotifyPropertyChanged("Direction");
            }
        }

        public System.DateTime? EndTime
        {
            get { return _firewallRule.EndTime; }
            set
            {
                if (_firewallRule.EndTime == value)
                    return;
                _firewallRule.EndTime = value;
                NotifyPropertyChanged("EndTime");
            }
        }

        public int? ID
        {
            get { return _firewallRule.ID; }
            set
            {
                if (_firewallRule.ID == value)
                    return;
                _firewallRule.ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Read-only view of the rule's IdParam, with no notification of its own.
        /// </summary>
        public IDParam IDParam
        {
            get { return _firewallRule.IdParam; }
        }

        public string IPRangeEnd
        {
            get { return _firewallRule.IPRangeEnd; }
            set
            {
                if (_firewallRule.IPRangeEnd == value)
                    return;
                _firewallRule.IPRangeEnd = value;
                NotifyPropertyChanged("IPRangeEnd");
            }
        }

        public string IPRangeStart
        {
            get { return _firewallRule.IPRangeStart; }
            set
            {
                if (_firewallRule.IPRangeStart == value)
                    return;
                _firewallRule.IPRangeStart = value;
                NotifyPropertyChanged("IPRangeStart");
            }
        }

        public string Name
        {
            get { return _firewallRule.Name; }
            set
            {
                if (_firewallRule.Name == value)
                    return;
                _firewallRule.Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public TabPolicy.Protocol Protocol
        {
            get { return _firewallRule.Protocol; }
            set
            {
                if (_firewallRule.Protocol == value)
                    return;
                _firewallRule.Protocol = value;
                NotifyPropertyChanged("Protocol");
            }
        }

        public int Priority
        {
            get { return _firewallRule.Priority; }
            set
            {
                if (_firewallRule.Priority == value)
                    return;
                _firewallRule.Priority = value;
                NotifyPropertyChanged("Priority");
            }
        }

        public List<string> ReferenceApplications
        {
            get
            {
                // Split the same way as ApplicationNames: null reads as empty and empty entries
                // are dropped.
                return (_firewallRule.ReferenceApplications ?? string.Empty)
                    .Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            set
            {
                if (ReferenceApplications.UnorderedSequenceEqual(value))
                    return;
                // Written back as a single string joined with '|'.
                _firewallRule.ReferenceApplications = value.Join("|");
                NotifyPropertyChanged("ReferenceApplications");
            }
        }

        public string ServerName
        {
            get { return _firewallRule.ServerName; }
            set
            {
                if (_firewallRule.ServerName == value)
                    return;
                _firewallRule.ServerName = value;
                NotifyPropertyChanged("ServerName");
            }
        }

        public System.DateTime? StartTime
        {
            get { return _firewallRule.StartTime; }
            set
            {
                if (_firewallRule.StartTime == value)
                    return;
                _firewallRule.StartTime = value;
                NotifyPropertyChanged("StartTime");
            }
        }

        public TabPolicy.UseCase UseCase
        {
            get { return _firewallRule.UseCase; }
            set
            {
                if (_firewallRule.UseCase == value)
                    return;
                _firewallRule.UseCase = value;
                NotifyPropertyChanged("UseCase");
            }
        }

        /// <summary>
        /// A null or empty string becomes empty, and trailing pipes are removed. For example,
        /// "80|443|" becomes "80|443", so the split below yields no empty last slot.
        /// </summary>
        private string PreparePortString(string portString)
        {
            if (string.IsNullOrEmpty(portString))
            {
                return string.Empty;
            }
            return portString.TrimEnd('|');
        }
        public List<PortRange> StartEndPort
        {
            get
            {
                var startPeriod = PreparePortString(_firewallRule.StartPort);
                var endPeriod = PreparePortString(_firewallRule.EndPort);
                // Start and end strings are split on '|' and converted with -1 passed as the
                // fallback, then paired through Sync with -1 as its default. An end of -1 becomes
                // a null PortRange value. An empty StartPort still splits into one empty entry.
                return startPeriod.Split('|').ConvertToInt(-1).Sync(endPeriod.Split('|').ConvertToInt(-1), (k,v) => new PortRange(k, v != -1 ? v : (int?)null), -1).ToList();
            }
            set
            {
                // Skipped when the new list is reported equal to the current pairs, so no write or
                // notification happens.
                if (StartEndPort.UnorderedSequenceEqual(value))
                    return;
                var startSb = new System.Text.StringBuilder();
                var endSb = new System.Text.StringBuilder();

                // A null list writes empty strings to both StartPort and EndPort.
                if (value != null)
                {
                    foreach (PortRange portRange in value)
                    {
                        // Every entry is followed by '|', and a missing end still writes an empty
                        // slot, so start and end stay aligned by position. For example, [80→null,
                        // 1000→2000] gives StartPort "80|1000|" and EndPort "|2000|".
                        startSb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}|", portRange.Key);
                        if (portRange.Value == null || portRange.Value == -1)
                        {
                            endSb.Append('|');
                        }
                        else
                        {
                            endSb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}|", portRange.Value);
                        }
                    }
                }

                _firewallRule.StartPort = startSb.ToString();
                _firewallRule.EndPort = endSb.ToString();

                NotifyPropertyChanged("StartEndPort");
            }
        }

        public string DirectionString
        {
            get
            {
                // Maps each direction to its resource text; any value outside the three listed
                // gives an empty string.
                switch (Direction)
                {
                    case TabPolicy.Direction.In:
                        return ResHelper<Res>.Get("RuleSetsView.In");

                    case TabPolicy.Direction.Out:
                        return ResHelper<Res>.Get("RuleSetsView.Out");

                    case TabPolicy.Direction.InOut:
                        return ResHelper<Res>.Get("RuleSetsView.InOut");
                }
                return string.Empty; ;
            }
        }

        public string AccessString
        {
            get
            {
                // Maps Deny and Allow to their resource text; any other value gives an empty
                // string.
                switch (Access)
                {
                    case TabPolicy.Access.Deny:
                        return ResHelper<Res>.Get("RuleSetsView.Deny");

                    case TabPolicy.Access.Allow:
                        return ResHelper<Res>.Get("RuleSetsView.Allow");
                }
                return string.Empty; ;
            }
        }

        /// <summary>
        /// Stored on the rule itself, so it travels with the FirewallRule object rather than this
        /// wrapper.
        /// </summary>
        public bool Added
        {
            get { return _firewallRule.Added; }
            set
            {
                if (value == _firewallRule.Added)
                    return;
                _firewallRule.Added = value;
                NotifyPropertyChanged("Added");
            }
        }

        public bool Modified
        {
            get { return _firewallRule.Modified; }
            set
            {
                if (value == _firewallRule.Modified)
                    return;
                _firewallRule.Modified = value;
                NotifyPropertyChanged("Modified");
            }
        }
        public bool IsEditable
        {
            // The inverse of the rule's PreventEditing flag. It has no setter and is announced
            // only when the whole rule is replaced.
            get { return !_firewallRule.PreventEditing; }
        }

        #endregion
        /// <summary>
        /// Stores the given rule without checks and raises no notification.
        /// </summary>
        public FirewallRuleViewModel(FirewallRule rule)
        {
            _firewallRule = rule;
        }
    }
}
