/*
 * Holds thirteen nullable e-mail protection settings in which null stands for an undefined value.
 * GetDefault supplies a value for each setting, and HasUndef reports whether any setting is still
 * null. Convert builds an instance from the Contracts.Protection.MailParam type, casting the two
 * enum settings across. The copy constructor duplicates all thirteen values.
 */
using System.Runtime.Serialization;
using Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract()]
    public class MailParam
    {
        [DataMember()]
        public bool? MailProtectionEnabled { get; set; }

        [DataMember()]
        public ClientParamEMailOptionsActionType? MailAction { get; set; }

        [DataMember()]
        public bool? ScanReceived { get; set; }

        [DataMember()]
        public bool? AddReportInfected { get; set; }

        [DataMember()]
        public bool? ScanOutgoing { get; set; }

        [DataMember()]
        public bool? AddReportOutgoing { get; set; }

        [DataMember]
        public bool? AddVirusInfoOutgoing { get; set; }

        [DataMember]
        public bool? AddVirusNewsOutgoing { get; set; }

        [DataMember()]
        public ClientParamEMailOptionsEnginesType? MailEngine { get; set; }

        [DataMember()]
        public bool? EnableOutbreakShield { get; set; }

        [DataMember()]
        public bool? EnableOutlookPlugin { get; set; }

        [DataMember()]
        public bool? EnableMailNotification { get; set; }

        [DataMember()]
        public bool? DeleteIfCureFails { get; set; }

        public MailParam() { }

        public MailParam(MailParam other)
        {
            // A null source leaves all thirteen settings null, so HasUndef is then true.
            if (other != null)
            {
                MailProtectionEnabled = other.MailProtectionEnabled;
                MailAction = other.MailAction;
                ScanReceived = other.ScanReceived;
                AddReportInfected = other.AddReportInfected;
                ScanOutgoing = other.ScanOutgoing;
                AddReportOutgoing = other.AddReportOutgoing;
                AddVirusInfoOutgoing = other.AddVirusInfoOutgoing;
                AddVirusNewsOutgoing = other.AddVirusNewsOutgoing;
                MailEngine = other.MailEngine;
                EnableOutbreakShield = other.EnableOutbreakShield;
                EnableOutlookPlugin = other.EnableOutlookPlugin;
                EnableMailNotification = other.EnableMailNotification;
                DeleteIfCureFails = other.DeleteIfCureFails;
            }
        }

        /// <summary>
        /// All thirteen settings get a value, so HasUndef is false on the result. Mail protection
        /// itself starts disabled while received and outgoing scanning are on, and the action is
        /// Cure with the BothOptimized engine.
        /// </summary>
        public static MailParam GetDefault()
        {
            return new MailParam
            {
                AddReportInfected = true,
                AddReportOutgoing = false,
                AddVirusInfoOutgoing = true,
                AddVirusNewsOutgoing = true,
                DeleteIfCureFails = true,
                MailAction = ClientParamEMailOptionsActionType.Cure,
                MailEngine = ClientParamEMailOptionsEnginesType.BothOptimized,
                EnableMailNotification = false,
                EnableOutbreakShield = true,
                EnableOutlookPlugin = true,
                ScanOutgoing = true,
                ScanReceived = true,
                MailProtectionEnabled = false
            };
        }

        /// <summary>
        /// Computed on each read from the other properties and excluded from XML and data-contract
        /// serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        [System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        public bool HasUndef
        {
            get
            {
                // True as soon as any one of the thirteen settings is null. For example,
                // GetDefault followed by setting MailEngine to null gives true, while a fully
                // populated instance gives false. The || chain stops at the first null it meets.
                return AddReportInfected == null ||
                      AddReportOutgoing == null ||
                      AddVirusInfoOutgoing == null ||
                      AddVirusNewsOutgoing == null ||
                      DeleteIfCureFails == null ||
                      MailAction == null ||
                      MailEngine == null ||
                      EnableMailNotification == null ||
                      EnableOutbreakShield == null ||
                      EnableOutlookPlugin == null ||
                      ScanOutgoing == null ||
                      ScanReceived == null ||
                      MailProtectionEnabled == null;
            }
        }

        /// <summary>
        /// mailParam is read without a null check, so it must be non-null. Each boolean is copied
        /// as is. MailAction and MailEngine are tested for null first, so an undefined value stays
        /// null instead of being cast to the local enum types.
        /// </summary>
        public static MailParam Convert(Contracts.Protection.MailParam mailParam)
        {
            return new MailParam
            {
                MailProtectionEnabled = mailParam.MailProtectionEnabled,
                AddReportInfected = mailParam.AddReportInfected,
                AddReportOutgoing = mailParam.AddReportOutgoing,
                AddVirusInfoOutgoing = mailParam.AddVirusInfoOutgoing,
                AddVirusNewsOutgoing = mailParam.AddVirusNewsOutgoing,
                DeleteIfCureFails = mailParam.DeleteIfCureFails,
                MailAction = mailParam.MailAction == null ? null : (ClientParamEMailOptionsActionType?)mailParam.MailAction,
                MailEngine = mailParam.MailEngine == null ? null : (ClientParamEMailOptionsEnginesType?)mailParam.MailEngine,
                EnableMailNotification = mailParam.EnableMailNotification,
                EnableOutbreakShield = mailParam.EnableOutbreakShield,
                EnableOutlookPlugin = mailParam.EnableOutlookPlugin,
                ScanOutgoing = mailParam.ScanOutgoing,
                ScanReceived = mailParam.ScanReceived
            };
        }
    }
}
