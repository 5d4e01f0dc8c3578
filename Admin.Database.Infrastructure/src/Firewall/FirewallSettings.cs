/*
 * Holds the firewall switches and profile IDs for one configuration, all as nullable values, so
 * each one can also be left unset. DeepClone builds an independent copy.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall
{
    [DataContract]
    public class FirewallSettings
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

        /// <summary>
        /// All seven properties are nullable value types, so copying each one gives a fully
        /// independent clone. A property that is null stays null in the clone. Any property added
        /// to the class must also be listed here, or the clone will leave it null.
        /// </summary>
        public FirewallSettings DeepClone()
        {
            return new FirewallSettings
            {
                EnableFirewall = EnableFirewall,
                EnableOffsiteConfig = EnableOffsiteConfig,
                EnableOffsiteConfigChange = EnableOffsiteConfigChange,
                FirewallProfile = FirewallProfile,
                OffsiteProfile = OffsiteProfile,
                ReportBlockedApps = ReportBlockedApps,
                UserMayDeactivateFirewall = UserMayDeactivateFirewall,
            };
        }
    }
}
