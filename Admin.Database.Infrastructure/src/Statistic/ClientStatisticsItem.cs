/*
 * Data contract for one client's row of protection status, mostly nullable flags, plus the tenant,
 * machine and server it belongs to. Convert builds a row from a dashboard ClientStatisticsDto by
 * copying each matching property and taking the server name from its own argument. TenantName and
 * Alias are neither serialized as data members nor filled by Convert.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic
{
    [DataContract]
    public class ClientStatisticsItem
    {
        /// <summary>
        /// Not a data member, so data contract serialization skips it, and Convert leaves it null.
        /// </summary>
        public string TenantName { get; set; }

        /// <summary>
        /// Nullable and copied as is from the source, so a row may have no tenant ID.
        /// </summary>
        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// The nullable flags below hold null as a value distinct from false, and Convert copies
        /// each one straight from the source without changing it.
        /// </summary>
        [DataMember]
        public bool? GuardEnabledOkay { get; set; }

        [DataMember]
        public bool? OutbreakShieldEnabledOkay { get; set; }

        [DataMember]
        public bool? OutlookPluginEnabledOkay { get; set; }

        [DataMember]
        public bool? ScanMailsEnabledOkay { get; set; }

        [DataMember]
        public bool? BankGuardEnabledOkay { get; set; }

        [DataMember]
        public bool? ExploitProtectionEnabledOkay { get; set; }

        [DataMember]
        public bool? AntiRansomwareEnabledOkay { get; set; }

        [DataMember]
        public bool? DeepRayEnabledOkay { get; set; }

        [DataMember]
        public bool? BeastEnabledOkay { get; set; }

        /// <summary>
        /// A plain bool rather than nullable, like IsBBPresent and IsAutoUpdateVirusDBPresent, so
        /// it has no null state.
        /// </summary>
        [DataMember]
        public bool IsBeastPresent { get; set; }

        [DataMember]
        public bool? KeyboardGuardEnabledOkay { get; set; }

        [DataMember]
        public bool? BehaviorBlockerEnabledOkay { get; set; }

        [DataMember]
        public bool IsBBPresent { get; set; }

        [DataMember]
        public bool? PatchManagementEnabledOkay { get; set; }

        [DataMember]
        public bool? FirewallEnabledOkay { get; set; }

        [DataMember]
        public bool? WebProtectionEnabledOkay { get; set; }

        [DataMember]
        public bool? AutoUpdateVirusDBOkay { get; set; }

        [DataMember]
        public bool IsAutoUpdateVirusDBPresent { get; set; }

        [DataMember]
        public bool? AutoUpdateProgramOkay { get; set; }

        [DataMember]
        public bool? EnginesOK { get; set; }

        [DataMember]
        public bool? LastAccessOK { get; set; }

        [DataMember]
        public bool? SettingsApplied { get; set; }

        [DataMember]
        public bool? AmsiEnabledOkay { get; set; }
        /// <summary>
        /// Like TenantName, not a data member and not set by Convert.
        /// </summary>
        public string Alias { get; set;  }

        /// <summary>
        /// Copies property by property. A property added to both types stays at its default here
        /// until it is also added to this initializer. TenantName and Alias are not copied, and
        /// source must not be null, since every property is read from it.
        /// </summary>
        public static ClientStatisticsItem Convert(Admin.Server.Infrastructure.Contracts.Dashboard.ClientStatisticsDto source, string serverName)
        {
            return new ClientStatisticsItem
            {
                TenantId = source.TenantId,
                ServerName = serverName,
                AntiRansomwareEnabledOkay = source.AntiRansomwareEnabledOkay,
                DeepRayEnabledOkay = source.DeepRayEnabledOkay,
                AutoUpdateProgramOkay = source.AutoUpdateProgramOkay,
                AutoUpdateVirusDBOkay = source.AutoUpdateVirusDBOkay,
                BankGuardEnabledOkay = source.BankGuardEnabledOkay,
                BehaviorBlockerEnabledOkay = source.BehaviorBlockerEnabledOkay,
                BeastEnabledOkay = source.BeastEnabledOkay,
                EnginesOK = source.EnginesOK,
                ExploitProtectionEnabledOkay = source.ExploitProtectionEnabledOkay,
                FirewallEnabledOkay = source.FirewallEnabledOkay,
                GuardEnabledOkay = source.GuardEnabledOkay,
                KeyboardGuardEnabledOkay = source.KeyboardGuardEnabledOkay,
                LastAccessOK = source.LastAccessOK,
                MachineName = source.MachineName,
                OutbreakShieldEnabledOkay = source.OutbreakShieldEnabledOkay,
                OutlookPluginEnabledOkay = source.OutlookPluginEnabledOkay,
                PatchManagementEnabledOkay = source.PatchManagementEnabledOkay,
                ScanMailsEnabledOkay = source.ScanMailsEnabledOkay,
                SettingsApplied = source.SettingsApplied,
                WebProtectionEnabledOkay = source.WebProtectionEnabledOkay,
                IsBBPresent = source.IsBBPresent,
                IsBeastPresent = source.IsBeastPresent,
                IsAutoUpdateVirusDBPresent = source.IsAutoUpdateVirusDBPresent,
                AmsiEnabledOkay = source.AmsiEnabledOkay,
            };
        }

      }
}
