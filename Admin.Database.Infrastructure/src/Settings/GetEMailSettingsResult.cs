/*
 * Carries, as a data contract, one merged EMailSettings object, the clients that differ and one
 * boolean per mail setting that is true when the selected clients disagree on it. Two read-only
 * properties fold groups of these flags into one answer for a whole section. They carry
 * IgnoreDataMember and XmlIgnore, so neither serializer writes them, and each side recomputes them
 * from the serialized flags.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// The e-mail settings of the selected clients merged into one, with a flag for each
    /// setting whose value differs between them and the clients that differ.
    /// </summary>
    [DataContract]
    public class GetEMailSettingsResult
    {
        [DataMember] public EMailSettings Settings { get; set; }

        /// <summary>
        /// SettingsApplied is not one of the per-setting flags and feeds neither computed property.
        /// </summary>
        [DataMember] public bool SettingsApplied { get; set; }

        /// <summary>
        /// Nothing here initialises this list, so it can be null as well as empty.
        /// </summary>
        [DataMember] public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember] public bool AddReportInfectedConflict { get; set; }

        [DataMember] public bool AddReportOutgoingConflict { get; set; }

        [DataMember] public bool AddVirusInfoOutgoingConflict { get; set; }

        [DataMember] public bool AddVirusNewsOutgoingConflict { get; set; }

        [DataMember] public bool DeleteIfCureFailsConflict { get; set; }

        [DataMember] public bool ImapPortConflict { get; set; }

        [DataMember] public bool IntervalDLConflict { get; set; }

        [DataMember] public bool MailActionConflict { get; set; }

        [DataMember] public bool MailEngineConflict { get; set; }

        [DataMember] public bool MailProtectionEnabledConflict { get; set; }

        [DataMember] public bool MailUserNotifyConflict { get; set; }

        /// <summary>
        /// ModusDLConflict and IntervalDLConflict are the two flags that MailProxyConflict
        /// combines.
        /// </summary>
        [DataMember] public bool ModusDLConflict { get; set; }

        [DataMember] public bool OutbreakShieldConflict { get; set; }

        [DataMember] public bool OutlookPluginConflict { get; set; }

        /// <summary>
        /// The POP3, IMAP and SMTP port, process and timeout flags together make up
        /// MailProxyHasConflict; any one of these nine set to true makes it true.
        /// </summary>
        [DataMember] public bool Pop3PortConflict { get; set; }

        [DataMember] public bool ProcessImapConflict { get; set; }

        [DataMember] public bool ProcessPop3Conflict { get; set; }

        [DataMember] public bool ProcessSmtpConflict { get; set; }

        [DataMember] public bool ScanOutgoingConflict { get; set; }

        [DataMember] public bool ScanReceivedConflict { get; set; }

        [DataMember] public bool SmtpPortConflict { get; set; }

        [DataMember] public bool TimeoutImapConflict { get; set; }

        [DataMember] public bool TimeoutPop3Conflict { get; set; }

        [DataMember] public bool TimeoutSmtpConflict { get; set; }

        /// <summary>
        /// TreatAsCloseGap has no Conflict suffix and takes part in neither computed property.
        /// </summary>
        [DataMember] public bool TreatAsCloseGap { get; set; }

        /// <summary>
        /// True when the signature download settings differ between the clients.
        /// </summary>
        [IgnoreDataMember, XmlIgnore]
        public bool MailProxyConflict => ModusDLConflict || IntervalDLConflict;

        /// <summary>
        /// True when any mail port setting differs between the clients.
        /// </summary>
        [IgnoreDataMember, XmlIgnore]
        public bool MailProxyHasConflict =>
            ProcessPop3Conflict || ProcessImapConflict || ProcessSmtpConflict ||
            Pop3PortConflict || ImapPortConflict || SmtpPortConflict ||
            TimeoutPop3Conflict || TimeoutImapConflict || TimeoutSmtpConflict;
    }
}
