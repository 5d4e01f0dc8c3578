/*
 * Holds one client machine's reported protection state as a data contract: which guard, mail,
 * firewall and behavior-monitoring features are on, whether signatures are current, when the
 * client last checked in, and which optional capabilities it has. Most feature flags are nullable,
 * so a null is kept apart from an explicit false. Two derived parameter objects pair ServerName
 * with MachineName or NetgroupID. They are created on first read and cached in private fields that
 * are excluded from both XML and data-contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ClientStatusItem
    {
        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public int NetgroupID { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        private NameParam? _nameParam;

        /// <summary>
        /// Built from ServerName and MachineName on first access and then cached, so later changes
        /// to either property do not change the returned value.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public NameParam NameParam => (NameParam)(_nameParam ?? (_nameParam = new NameParam(this.ServerName, this.MachineName))); // PRQA S 3985

        [XmlIgnore]
        [IgnoreDataMember]
        private IDParam? _idParam;

        /// <summary>
        /// Same caching as NameParam but keyed by NetgroupID: once read, a later change to
        /// ServerName or NetgroupID has no effect on it.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam NetgroupIDParam => (IDParam)(_idParam ?? (_idParam = new IDParam(this.ServerName, this.NetgroupID))); // PRQA S 3985

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public bool? GuardParamEnabled { get; set; }

        [DataMember]
        public bool? MailOptionsScanReceived { get; set; }

        [DataMember]
        public bool? MailOptionsOutbreakShield { get; set; }

        [DataMember]
        public bool? MailOptionsOutlookPlugin { get; set; } // PRQA S 2306

        [DataMember]
        public bool? PatchManagementEnabled { get; set; }

        /// <summary>
        /// Unlike most flags here this one is not nullable, so an unset value serializes as false.
        /// </summary>
        [DataMember]
        public bool ClientInstalled { get; set; }

        [DataMember]
        public bool? SigsUpToDate { get; set; }

        [DataMember]
        public bool? FirewallEnabled { get; set; }

        [DataMember]
        public bool? BankGuardEnabled { get; set; }

        [DataMember]
        public bool? KeyboardGuardEnabled { get; set; }

        [DataMember]
        public bool? ExploitProtectionEnabled { get; set; }

        [DataMember]
        public bool? HttpScanEnabled { get; set; }

        [DataMember]
        public DateTime? LastAccess { get; set; }

        [DataMember]
        public bool? AntiRansomwareActive { get; set; }

        [DataMember]
        public bool? DeepRayEnabled { get; set; }

        [DataMember]
        public bool? BehaviorMonitoringBBEnabled { get; set; }

        [DataMember]
        public bool? BehaviorMonitoringBeastEnabled { get; set; }

        [DataMember]
        public bool HasBeastCapability { get; set; }

        [DataMember]
        public bool? AmsiEnabled { get; set; }

        [DataMember]
        public bool HasAmsiCapability { get; set; }

        [DataMember]
        public bool? WebExtensionEnabled { get; set; }

        [DataMember]
        public bool HasWebExtensionCapability { get; set; }
    }
}
