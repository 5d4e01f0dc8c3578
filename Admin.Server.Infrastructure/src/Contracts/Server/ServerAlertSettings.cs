/*
 * A set of independent report switches, plus one int, ReportClientSigsOutDateReportDaysLimit, that
 * goes with the ReportClientSigsOutDate switch.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ServerAlertSettings
    {
        /// <summary>
        /// Every switch is a plain bool, so a member missing from a message deserializes as false
        /// instead of unknown.
        /// </summary>
        [DataMember]
        public bool ReportAntiRansomware { get; set; }
        [DataMember]
        public bool ReportBankGuard { get; set; }
        [DataMember]
        public bool ReportClientProblems { get; set; }
        [DataMember]
        public bool ReportClientSigsOutDate { get; set; }
        /// <summary>
        /// This is a non-nullable int, so an absent value deserializes as 0; the contract itself
        /// does not tie it to whether the switch above is on.
        /// </summary>
        [DataMember]
        public int ReportClientSigsOutDateReportDaysLimit { get; set; }
        [DataMember]
        public bool ReportEppRequests { get; set; }
        [DataMember]
        public bool ReportExploitProtection { get; set; }
        [DataMember]
        public bool ReportFirewallRequests { get; set; }
        [DataMember]
        public bool ReportKeyboardGuard { get; set; }
        [DataMember]
        public bool ReportVirusInfections { get; set; }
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
    }
}
