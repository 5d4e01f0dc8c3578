/*
 * Request contract pairing one FirewallRule with an integer target profile id; both are data
 * members without explicit names, so renaming either property changes its name on the wire.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class CreateFirewallRuleParam
    {
        [DataMember]
        public FirewallRule Rule { get; set; }

        [DataMember]
        public int TargetProfileId { get; set; }
    }
}
