/*
 * Response contract for one netgroup combining its FirewallSettings, its rulesets, a
 * FirewallConflictSettings block, a list of DiffNetgroupItem entries and a SettingsApplied flag.
 * NetgroupId is a plain int, so an unset value arrives as 0.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReadFirewallSettingsResult
    {
        [DataMember]
        public int NetgroupId { get; set; }

        [DataMember]
        public bool SettingsApplied { get; set; }

        [DataMember]
        public FirewallSettings Settings { get; set; }

        [DataMember]
        public List<FirewallRuleset> Rulesets { get; set; }

        [DataMember]
        public FirewallConflictSettings ConflictSettings { get; set; }

        [DataMember]
        public List<DiffNetgroupItem> ConflictClients { get; set; }
    }
}
