/*
 * Data contract of firewall settings in which every member is nullable, so each one can be sent
 * without a value, distinct from false or 0. The two profile members are ints, and the remaining
 * five are bool flags.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class FirewallSettings
    {
        [DataMember]
        public int? FirewallProfile { get; set; }

        [DataMember]
        public int? OffsiteProfile { get; set; }

        [DataMember]
        public bool? EnableFirewall { get; set; }

        [DataMember]
        public bool? UserMayDeactivateFirewall { get; set; }

        [DataMember]
        public bool? EnableOffsiteConfig { get; set; }

        [DataMember]
        public bool? EnableOffsiteConfigChange { get; set; }

        [DataMember]
        public bool? ReportBlockedApps { get; set; }
    }
}
