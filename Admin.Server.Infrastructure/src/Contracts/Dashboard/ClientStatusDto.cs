using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
    /// <summary>
    /// The client status dto.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ClientStatusDto
    {
        /// <summary>
        /// Gets or sets the AntiRansomwareActive.
        /// </summary>
        [DataMember]
        public bool? AntiRansomwareActive { get; set; }
        /// <summary>
        /// Gets or sets the BankGuardEnabled.
        /// </summary>
        [DataMember]
        public bool? BankGuardEnabled { get; set; }
        /// <summary>
        /// Gets or sets the ClientInstalled.
        /// </summary>
        [DataMember]
        public bool ClientInstalled { get; set; }
        /// <summary>
        /// Gets or sets the ExploitProtectionEnabled.
        /// </summary>
        [DataMember]
        public bool? ExploitProtectionEnabled { get; set; }
        /// <summary>
        /// Gets or sets the FirewallEnabled.
        /// </summary>
        [DataMember]
        public bool? FirewallEnabled { get; set; }
        /// <summary>
        /// Gets or sets the GuardParamEnabled.
        /// </summary>
        [DataMember]
        public bool? GuardParamEnabled { get; set; }
        /// <summary>
        /// Gets or sets the HttpScanEnabled.
        /// </summary>
        [DataMember]
        public bool? HttpScanEnabled { get; set; }
        /// <summary>
        /// Gets or sets the KeyboardGuardEnabled.
        /// </summary>
        [DataMember]
        public bool? KeyboardGuardEnabled { get; set; }
        /// <summary>
        /// Gets or sets the LastAccess.
        /// </summary>
        [DataMember]
        public DateTime? LastAccess { get; set; }
        /// <summary>
        /// Gets or sets the MachineName.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }
        /// <summary>
        /// Gets or sets the MailOptionsOutbreakShield.
        /// </summary>
        [DataMember]
        public bool? MailOptionsOutbreakShield { get; set; }
        /// <summary>
        /// Gets or sets the MailOptionsOutlookPlugin.
        /// </summary>
        [DataMember]
        public bool? MailOptionsOutlookPlugin { get; set; }
        /// <summary>
        /// Gets or sets the MailOptionsScanReceived.
        /// </summary>
        [DataMember]
        public bool? MailOptionsScanReceived { get; set; }
        /// <summary>
        /// Gets or sets the NetgroupId.
        /// </summary>
        [DataMember]
        public int NetgroupId { get; set; }
        /// <summary>
        /// Gets or sets the PatchManagementEnabled.
        /// </summary>
        [DataMember]
        public bool? PatchManagementEnabled { get; set; }
        /// <summary>
        /// Gets or sets the ServerName.
        /// </summary>
        [DataMember]
        public string ServerName { get; set; }
        /// <summary>
        /// Gets or sets the SigsUpToDate.
        /// </summary>
        [DataMember]
        public bool? SigsUpToDate { get; set; }
        /// <summary>
        /// Gets or sets the DeepRayEnabled.
        /// </summary>
        [DataMember]
        public bool? DeepRayEnabled { get; set; }
        /// <summary>
        /// Gets or sets the BehaviorMonitoringBBEnabled.
        /// </summary>
        [DataMember]
        public bool? BehaviorMonitoringBBEnabled { get; set; }
        /// <summary>
        /// Gets or sets the BehaviorMonitoringBeastEnabled.
        /// </summary>
        [DataMember]
        public bool? BehaviorMonitoringBeastEnabled { get; set; }
        /// <summary>
        /// Gets or sets the HasBeastCapability.
        /// </summary>
        [DataMember]
        public bool HasBeastCapability { get; set; }
        /// <summary>
        /// Gets or sets the AmsiEnabled.
        /// </summary>
        [DataMember]
        public bool? AmsiEnabled { get; set; }
        /// <summary>
        /// Gets or sets the HasAmsiCapability.
        /// </summary>
        [DataMember]
        public bool HasAmsiCapability { get; set; }
        /// <summary>
        /// Gets or sets the WebExtensionEnabled.
        /// </summary>
        [DataMember]
        public bool? WebExtensionEnabled { get; set; }
        /// <summary>
        /// Gets or sets the HasWebExtensionCapability.
        /// </summary>
        [DataMember]
        public bool HasWebExtensionCapability { get; set; }
    }
}
