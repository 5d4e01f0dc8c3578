/*
 * Request contract carrying a ruleset together with a list of modified rules and a list of integer
 * policy ids to delete, as three separate members that can each arrive null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateFirewallRulesetParam
    {
        [DataMember]
        public List<int> DeletedPolicyIds { get; set; }

        [DataMember]
        public List<FirewallRule> ModifiedRules { get; set; }

        [DataMember]
        public FirewallRuleset Ruleset { get; set; }
    }
}
