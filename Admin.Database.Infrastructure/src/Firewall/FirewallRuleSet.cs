/*
 * Models a named firewall rule set for one server and tenant, holding a list of FirewallRule
 * entries and a stealth-mode flag. The copy constructor deep-copies the rules through
 * FirewallRule's own copy constructor. Equals and GetHashCode cover the seven fields the copy
 * constructor sets, and Rules are compared through the UnorderedSequenceEqual helper. IDParam and
 * NameParam are built lazily from ServerName with ID or Name, cached on first read, and skipped by
 * both serializers. RuleSetsViewApplyParam groups the data for one apply request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall
{
    [DataContract]
    public class FirewallRuleSet
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public long TenantId { get; set; }

        [DataMember]
        public int? ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public bool StealthModeActive { get; set; }

        [DataMember, CompareProperties]
        public List<FirewallRule> Rules { get; set; }

        /// <summary>
        /// Nullable cache for the value-type IDParam. A null field means it has not been built yet.
        /// </summary>
        private IDParam? _idParam;
        [XmlIgnore, IgnoreDataMember]
        public IDParam IDParam
        {
            // On first read, a null ID becomes 0. The cached value keeps the ServerName and ID
            // seen at that moment.
            get => _idParam ?? (_idParam = new IDParam(ServerName, ID ?? default(int))).Value;
        }

        private NameParam? _nameParam;
        [XmlIgnore, IgnoreDataMember]
        public NameParam NameParam
        {
            // Cached the same way, from ServerName and Name. Renaming the set after the first read
            // does not change the cached NameParam.
            get => _nameParam ?? (_nameParam = new NameParam(ServerName, Name)).Value;
        }

        public FirewallRuleSet()
        {
            // A newly made set starts with an empty, non-null rule list.
            Rules = new();
        }

        /// <summary>
        /// A null argument leaves all fields at their defaults, including a null Rules.
        /// </summary>
        public FirewallRuleSet(FirewallRuleSet other)
        {
            if (other != null)
            {
                ServerName = other.ServerName;
                ID = other.ID;
                Name = other.Name;
                Comment = other.Comment;
                StealthModeActive = other.StealthModeActive;
                TenantId = other.TenantId;
                // If the source's Rules is null, Rules stays null here, unlike after the
                // parameterless constructor.
                if (other.Rules != null)
                {
                    // Each rule is copied, so editing the copy's rules does not touch the
                    // source's. Each copied rule has no ServerName, because FirewallRule's copy
                    // constructor does not copy it.
                    Rules = other.Rules.Select(rule => new FirewallRule(rule)).ToList();
                }
            }
        }

        public override bool Equals(object obj)
        {
            // The type test comes first, so null or another type returns false before the
            // reference check.
            if (!(obj is FirewallRuleSet firewallConfig))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Scalar fields compare by value. Rules go to the UnorderedSequenceEqual helper, so
            // each rule's equality is FirewallRule's, which ignores that rule's ServerName and
            // change flags.
            return ServerName == firewallConfig.ServerName &&
                    ID == firewallConfig.ID &&
                    Name == firewallConfig.Name &&
                    TenantId == firewallConfig.TenantId &&
                    Comment == firewallConfig.Comment &&
                    this.StealthModeActive == firewallConfig.StealthModeActive &&
                    Rules.UnorderedSequenceEqual(firewallConfig.Rules);
        }

        public override int GetHashCode()
        {
            // Hashes the same seven fields Equals compares, passed in a different order.
            return this.CalcHash(ServerName, ID, Name, Comment, StealthModeActive, TenantId, Rules);
        }
    }

    /// <summary>
    /// Groups one apply request: IDs of deleted policies, the profile's IDParam, the rule set's
    /// name, comment and stealth flag, and the list of modified rules.
    /// </summary>
    [DataContract]
    public class RuleSetsViewApplyParam
    {
        [DataMember]
        public List<int> DeletedPolicyIDs { get; set; }

        [DataMember]
        public IDParam ProfileID { get; set; }

        [DataMember]
        public string RuleSetName { get; set; }

        [DataMember]
        public string RuleSetComment { get; set; }

        [DataMember]
        public bool RuleSetStealthMode { get; set; }

        [DataMember]
        public List<FirewallRule> ModifiedPolicies { get; set; }
    }
}
