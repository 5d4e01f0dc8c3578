/*
 * Data contract for a named set of FirewallRule entries with a comment, a stealth flag and
 * optional id and tenant id. XmlType renames the type only for XmlSerializer, while the data
 * contract name stays FirewallRuleset.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    [XmlType("FirewallRuleSet")]
    public sealed class FirewallRuleset
    {
        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public bool IsStealthMode { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public List<FirewallRule> Rules { get; set; }
    }
}
