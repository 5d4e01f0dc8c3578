/*
 * Holds which events should trigger mail alerts for a server: one on/off flag per event kind, plus
 * a day limit used with the outdated-signature flag. The two Convert methods move the settings
 * between this data contract and the ServerAlertSettings contract. The copy constructor and
 * DeepClone copy an item, and Equals and GetHashCode compare items by value. Every property
 * appears in the copy constructor, Equals, GetHashCode, GetDefaults and both Convert methods. A
 * new setting must be added to each of these, or it will be dropped on copy or conversion, or
 * ignored by comparison.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class MailAlertOptionsItem
    {
        /// <summary>
        /// Leaves every flag false and the day limit 0; GetDefaults gives the preset values
        /// instead.
        /// </summary>
        public MailAlertOptionsItem()
        {
        }

        /// <summary>
        /// Copies every setting from other one by one. The result is a separate object, so later
        /// changes to either item do not affect the other.
        /// </summary>
        public MailAlertOptionsItem(MailAlertOptionsItem other)
        {
            // A null source is allowed and yields the same all-false, zero-limit item as the
            // parameterless constructor.
            if (other != null)
            {
                ReportClientProblems = other.ReportClientProblems;
                ReportClientSigsOutDate = other.ReportClientSigsOutDate;
                ReportClientSigsOutDateReportDaysLimit = other.ReportClientSigsOutDateReportDaysLimit;
                ReportEppRequests = other.ReportEppRequests;
                ReportFirewallRequests = other.ReportFirewallRequests;
                ReportVirusInfections = other.ReportVirusInfections;
                ReportAntiRansomware = other.ReportAntiRansomware;
                ReportBankGuard = other.ReportBankGuard;
                ReportExploitProtection = other.ReportExploitProtection;
                ReportKeyboardGuard = other.ReportKeyboardGuard;
                ReportLightAgentNoConnectionToRemoteScanServer = other.ReportLightAgentNoConnectionToRemoteScanServer;
                ReportDeepRay = other.ReportDeepRay;
                ReportBeast = other.ReportBeast;
                ReportAmsi = other.ReportAmsi;
                ReportSPU = other.ReportSPU;
            }
        }

        #region Properties

        [DataMember]
        public bool ReportVirusInfections { get; set; }

        [DataMember]
        public bool ReportAntiRansomware { get; set; }

        [DataMember]
        public bool ReportBankGuard { get; set; }

        [DataMember]
        public bool ReportExploitProtection { get; set; }

        [DataMember]
        public bool ReportKeyboardGuard { get; set; }

        [DataMember]
        public bool ReportFirewallRequests { get; set; }

        [DataMember]
        public bool ReportEppRequests { get; set; }

        [DataMember]
        public bool ReportClientSigsOutDate { get; set; }

        /// <summary>
        /// Copied, compared and converted like the flags, even when ReportClientSigsOutDate is
        /// false; GetDefaults sets it to 2.
        /// </summary>
        [DataMember]
        public int ReportClientSigsOutDateReportDaysLimit { get; set; }

        [DataMember]
        public bool ReportClientProblems { get; set; }

        [DataMember]
        public bool ReportLightAgentNoConnectionToRemoteScanServer { get; set; }

        [DataMember]
        public bool ReportDeepRay { get; set; }

        [DataMember]
        public bool ReportBeast { get; set; }

        [DataMember]
        public bool ReportAmsi { get; set; }

        [DataMember]
        public bool ReportSPU { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delegates the copy to ObjectExtensions.CloneValueTypes; the copy constructor is the
        /// explicit field-by-field alternative.
        /// </summary>
        public MailAlertOptionsItem DeepClone()
        {
            return ObjectExtensions.CloneValueTypes(this);
        }

        public override bool Equals(object obj)
        {
            // Any other type is never equal, and the pattern test also fails when obj is null.
            if (!(obj is MailAlertOptionsItem other)) { return false; }
            // The same instance skips the field comparison.
            if (ReferenceEquals(this, other)) { return true; }

            // Value equality over all fifteen settings, including the day limit. A single
            // differing flag makes the items unequal.
            return
                ReportVirusInfections == other.ReportVirusInfections &&
                ReportAntiRansomware == other.ReportAntiRansomware &&
                ReportBankGuard == other.ReportBankGuard &&
                ReportExploitProtection == other.ReportExploitProtection &&
                ReportKeyboardGuard == other.ReportKeyboardGuard &&
                ReportFirewallRequests == other.ReportFirewallRequests &&
                ReportEppRequests == other.ReportEppRequests &&
                ReportClientSigsOutDate == other.ReportClientSigsOutDate &&
                ReportClientSigsOutDateReportDaysLimit == other.ReportClientSigsOutDateReportDaysLimit &&
                ReportClientProblems == other.ReportClientProblems &&
                ReportLightAgentNoConnectionToRemoteScanServer == other.ReportLightAgentNoConnectionToRemoteScanServer &&
                ReportDeepRay == other.ReportDeepRay &&
                ReportBeast == other.ReportBeast &&
                ReportAmsi == other.ReportAmsi &&
                ReportSPU == other.ReportSPU;
        }

        public override int GetHashCode()
        {
            // Passes CalcHash the same settings that Equals compares, so hash and equality stay
            // tied to the same values.
            return ObjectExtensions.CalcHash(this, new object[] { ReportVirusInfections, ReportAntiRansomware,
                ReportBankGuard, ReportBankGuard, ReportExploitProtection, ReportKeyboardGuard,
                ReportFirewallRequests, ReportEppRequests, ReportClientSigsOutDate,
                ReportClientSigsOutDateReportDaysLimit, ReportClientProblems,
                ReportLightAgentNoConnectionToRemoteScanServer, ReportDeepRay,
                ReportBeast, ReportAmsi, ReportSPU });
        }

        public static MailAlertOptionsItem GetDefaults()
        {
            // Preset: virus infections, firewall, bank guard, keyboard guard and EPP requests
            // start off. Every other flag starts on, and outdated signatures are reported with a
            // limit of 2.
            return new MailAlertOptionsItem
            {
                ReportVirusInfections = false,
                ReportFirewallRequests = false,
                ReportExploitProtection = true,
                ReportBankGuard = false,
                ReportAntiRansomware = true,
                ReportKeyboardGuard = false,
                ReportEppRequests = false,
                ReportClientSigsOutDate = true,
                ReportClientSigsOutDateReportDaysLimit = 2,
                ReportClientProblems = true,
                ReportLightAgentNoConnectionToRemoteScanServer = true,
                ReportDeepRay = true,
                ReportBeast = true,
                ReportAmsi = true,
                ReportSPU = true
            };
        }

        #endregion

        #region Convert

        /// <summary>
        /// Builds the ServerAlertSettings contract with each setting copied under the same name; no
        /// value is transformed.
        /// </summary>
        public ServerAlertSettings Convert() => new ServerAlertSettings
        {
            ReportClientSigsOutDate = ReportClientSigsOutDate,
            ReportBankGuard = ReportBankGuard,
            ReportKeyboardGuard = ReportKeyboardGuard,
            ReportExploitProtection = ReportExploitProtection,
            ReportEppRequests = ReportEppRequests,
            ReportAntiRansomware = ReportAntiRansomware,
            ReportClientProblems = ReportClientProblems,
            ReportClientSigsOutDateReportDaysLimit = ReportClientSigsOutDateReportDaysLimit,
            ReportFirewallRequests = ReportFirewallRequests,
            ReportVirusInfections = ReportVirusInfections,
            ReportLightAgentNoConnectionToRemoteScanServer = ReportLightAgentNoConnectionToRemoteScanServer,
            ReportDeepRay = ReportDeepRay,
            ReportBeast = ReportBeast,
            ReportAmsi = ReportAmsi,
            ReportSPU = ReportSPU
        };

        /// <summary>
        /// Reverse of the instance Convert. value must not be null, since its members are read
        /// directly and a null reference throws NullReferenceException.
        /// </summary>
        public static MailAlertOptionsItem Convert(ServerAlertSettings value) => new MailAlertOptionsItem
        {
            ReportAntiRansomware = value.ReportAntiRansomware,
            ReportBankGuard = value.ReportBankGuard,
            ReportClientProblems = value.ReportClientProblems,
            ReportClientSigsOutDate = value.ReportClientSigsOutDate,
            ReportClientSigsOutDateReportDaysLimit = value.ReportClientSigsOutDateReportDaysLimit,
            ReportEppRequests = value.ReportEppRequests,
            ReportExploitProtection = value.ReportExploitProtection,
            ReportFirewallRequests = value.ReportFirewallRequests,
            ReportKeyboardGuard = value.ReportKeyboardGuard,
            ReportVirusInfections = value.ReportVirusInfections,
            ReportLightAgentNoConnectionToRemoteScanServer = value.ReportLightAgentNoConnectionToRemoteScanServer,
            ReportDeepRay = value.ReportDeepRay,
            ReportBeast = value.ReportBeast,
            ReportAmsi = value.ReportAmsi,
            ReportSPU = value.ReportSPU
        };

        #endregion
    }
}
