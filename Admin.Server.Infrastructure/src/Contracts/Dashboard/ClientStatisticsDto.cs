using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
    /// <summary>
    /// The client statistics dto.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ClientStatisticsDto
    {
        /// <summary>
        /// Gets or sets the TenantId.
        /// </summary>
        [DataMember]
        public long? TenantId { get; set; }
        /// <summary>
        /// Gets or sets the AntiRansomwareEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? AntiRansomwareEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the AutoUpdateProgramOkay.
        /// </summary>
        [DataMember]
        public bool? AutoUpdateProgramOkay { get; set; }
        /// <summary>
        /// Gets or sets the AutoUpdateVirusDBOkay.
        /// </summary>
        [DataMember]
        public bool? AutoUpdateVirusDBOkay { get; set; }
        /// <summary>
        /// Gets or sets the BankGuardEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? BankGuardEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the BehaviorBlockerEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? BehaviorBlockerEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the DeepRayEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? DeepRayEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the BeastEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? BeastEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the EnginesOK.
        /// </summary>
        [DataMember]
        public bool? EnginesOK { get; set; }
        /// <summary>
        /// Gets or sets the ExploitProtectionEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? ExploitProtectionEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the FirewallEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? FirewallEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the GuardEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? GuardEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the KeyboardGuardEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? KeyboardGuardEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the LastAccessOK.
        /// </summary>
        [DataMember]
        public bool? LastAccessOK { get; set; }
        /// <summary>
        /// Gets or sets the MachineName.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }
        /// <summary>
        /// Gets or sets the OutbreakShieldEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? OutbreakShieldEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the OutlookPluginEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? OutlookPluginEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the PatchManagementEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? PatchManagementEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the ScanMailsEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? ScanMailsEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the ServerName.
        /// </summary>
        [DataMember]
        public string ServerName { get; set; }
        /// <summary>
        /// Gets or sets the SettingsApplied.
        /// </summary>
        [DataMember]
        public bool? SettingsApplied { get; set; }
        /// <summary>
        /// Gets or sets the WebProtectionEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? WebProtectionEnabledOkay { get; set; }
        /// <summary>
        /// Gets or sets the IsBBPresent.
        /// </summary>
        [DataMember]
        public bool IsBBPresent { get; set; }
        /// <summary>
        /// Gets or sets the IsBeastPresent.
        /// </summary>
        [DataMember]
        public bool IsBeastPresent { get; set; }
        /// <summary>
        /// Gets or sets the IsAutoUpdateVirusDBPresent.
        /// </summary>
        [DataMember]
        public bool IsAutoUpdateVirusDBPresent { get; set; }
        /// <summary>
        /// Gets or sets the AmsiEnabledOkay.
        /// </summary>
        [DataMember]
        public bool? AmsiEnabledOkay { get; set; }
    }
}
