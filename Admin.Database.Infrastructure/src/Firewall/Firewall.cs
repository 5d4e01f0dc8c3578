/*
 * Data-contract types for firewall operations: a query naming servers and an optional tenant, a
 * request pairing one rule set with target servers, and an overview holding settings, profile
 * items, conflicting clients and a set of boolean conflict flags. Every property carries
 * DataMember, so all of them take part in DataContractSerializer serialization. None of the types
 * holds logic or checks its values.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;


    [DataContract]
    public class GetFirewallRulesetParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }

        /// <summary>
        /// Nullable, so a query can leave the tenant unset.
        /// </summary>
        [DataMember]
        public long? TenantId { get; set; }
    }

    [DataContract]
    public class AddFirewallRuleSetData
    {
        [DataMember]
        public FirewallRuleSet RuleSet { get; set; }

        [DataMember]
        public List<string> ServerNames { get; set; }
    }

    [DataContract]
    public class FirewallOverviewData
    {
        [DataMember]
        public bool SettingsApplied { get; set; }

        [DataMember]
        public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember]
        public List<ProfileItemData> ProfileItems { get; set; }

        [DataMember]
        public FirewallSettings Settings { get; set; }

        /// <summary>
        /// Each conflict flag is an independent boolean; nothing in this type ties it to Settings
        /// or to ConflictingClients.
        /// </summary>
        [DataMember]
        public bool EnableFirewallConflict { get; set; }

        [DataMember]
        public bool EnableOffsiteConfigConflict { get; set; }

        [DataMember]
        public bool EnableOffsiteConfigChangeConflict { get; set; }

        [DataMember]
        public bool ReportBlockedAppsConflict { get; set; }

        [DataMember]
        public bool OffsiteProfileConflict { get; set; }

        [DataMember]
        public bool UserMayDeactivateFirewallConflict { get; set; }

        [DataMember]
        public bool FirewallProfileConflict { get; set; }
    }
}
