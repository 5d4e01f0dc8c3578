/*
 * Settings object with auditing that carries full e-mail settings and, optionally, a diff. When
 * the base asks for auditing data, the override picks one of the two and reads its mail, port and
 * signature-download groups. It then writes five categories of key/value pairs, each through the
 * private helper, which creates, fills and writes one entry using base-class methods.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// Pairs e-mail settings with the client group they were saved for and turns them into audit
    /// entries. The entries hold the values of DiffEmailSettings, the changed values only, or of
    /// EmailSettings when no diff was given. Unset values are left out.
    /// </summary>
    [DataContract]
    public class EMailSettingsWithAuditing : SettingsWithAuditing
    {
        [DataMember]
        public EMailSettings EmailSettings { get; set; }

        [DataMember]
        public EMailSettings DiffEmailSettings { get; set; }

        /// <summary>
        /// Entries are written in this order: protection, incoming mail, outgoing mail, scan
        /// options, warnings.
        /// </summary>
        protected override void WriteImplementationAuditingDataToList()
        {
            // The diff wins. When both objects are set, EmailSettings is ignored completely, even
            // for values the diff leaves unset.
            var settings = DiffEmailSettings ?? EmailSettings;
            if (settings == null)
            {
                // With neither object set, no entry of any category is written.
                return;
            }

            // A missing group is read from a newly constructed object, so the property reads below
            // never dereference null.
            var mail = settings.MailSettings ?? new MailParam();
            var ports = settings.MailPortSettings ?? new MailPortViewOptions();
            var download = settings.MailSignatureDownloadSettings ?? new MailSignatureDownloadParam();

            // Within each dictionary keys must stay distinct: the collection initializer calls
            // Add, which throws ArgumentException on a repeated key. HttpPort is already a string
            // on settings itself, so it is passed without conversion.
            WriteAuditingData(AuditingDataType.MailProtection, new Dictionary<string, string>
            {
                { "MailProtectionEnabled", mail.MailProtectionEnabled.ToString(null) },
                { "HttpPort", settings.HttpPort }
            });
            WriteAuditingData(AuditingDataType.IncomingMail, new Dictionary<string, string>
            {
                { "ScanReceived", mail.ScanReceived.ToString(null) },
                { "MailAction", mail.MailAction.ToString(null) },
                { "DeleteIfCureFails", mail.DeleteIfCureFails.ToString(null) },
                { "AddReportInfected", mail.AddReportInfected.ToString(null) },
                { "ProcessPop3", ports.ProcessPop3.ToString(null) },
                { "Pop3Port", ports.Pop3Port.ToString(null) },
                { "TimeoutPop3", ports.TimeoutPop3.ToString(null) },
                { "ProcessImap", ports.ProcessImap.ToString(null) },
                { "ImapPort", ports.ImapPort.ToString(null) },
                { "TimeoutImap", ports.TimeoutImap.ToString(null) }
            });
            WriteAuditingData(AuditingDataType.OutgoingMail, new Dictionary<string, string>
            {
                { "ScanOutgoing", mail.ScanOutgoing.ToString(null) },
                { "AddReportOutgoing", mail.AddReportOutgoing.ToString(null) },
                { "AddVirusInfoOutgoing", mail.AddVirusInfoOutgoing.ToString(null) },
                { "AddVirusNewsOutgoing", mail.AddVirusNewsOutgoing.ToString(null) },
                { "ProcessSmtp", ports.ProcessSmtp.ToString(null) },
                { "SmtpPort", ports.SmtpPort.ToString(null) },
                { "TimeoutSmtp", ports.TimeoutSmtp.ToString(null) }
            });
            WriteAuditingData(AuditingDataType.MailScanOptions, new Dictionary<string, string>
            {
                { "MailEngine", mail.MailEngine.ToString(null) },
                { "EnableOutbreakShield", mail.EnableOutbreakShield.ToString(null) },
                { "EnableOutlookPlugin", mail.EnableOutlookPlugin.ToString(null) },
                { "ModusDL", download.ModusDL.ToString(null) },
                { "IntervalDL", download.IntervalDL.ToString(null) }
            });
            WriteAuditingData(AuditingDataType.MailWarnings, new Dictionary<string, string>
            {
                { "EnableMailNotification", mail.EnableMailNotification.ToString(null) }
            });
        }

        /// <summary>
        /// This overload, taking a type and a dictionary, creates an entry for the type, fills it
        /// from the dictionary and passes it to the base overload that takes a single entry.
        /// </summary>
        private void WriteAuditingData(AuditingDataType type, Dictionary<string, string> settings)
        {
            var result = CreateAuditingData(type);
            SetAuditingData(result, settings);
            WriteAuditingData(result);
        }
    }
}
