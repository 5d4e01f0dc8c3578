/*
 * Holds seven independent bool flags, each false unless set, carried by the data contract
 * serializer under the shared contract namespace. The flag names parallel the members of
 * FirewallSettings, but nothing in this class ties a flag to a setting or keeps the two in step.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class FirewallConflictSettings
    {
        [DataMember]
        public bool FirewallEnabledConflict { get; set; }

        [DataMember]
        public bool UseOffsiteConfConflict { get; set; }

        [DataMember]
        public bool OffsiteConfCanBeEditedConflict { get; set; }

        [DataMember]
        public bool ReportBlockedApplicationsConflict { get; set; }

        [DataMember]
        public bool UserCanDeactivateConflict { get; set; }

        [DataMember]
        public bool FirewallProfileConflict { get; set; }

        [DataMember]
        public bool FirewallOffsiteProfileConflict { get; set; }
    }
}
