using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The exchange anti spam conflict settings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ExchangeAntiSpamConflictSettings
    {
        /// <summary>
        /// Gets or sets the BlacklistItems.
        /// </summary>
        [DataMember]
        public bool BlacklistItems { get; set; }
        /// <summary>
        /// Gets or sets the Enabled.
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets the HighProbAction.
        /// </summary>
        [DataMember]
        public bool HighProbAction { get; set; }
        /// <summary>
        /// Gets or sets the HighProbCreateReports.
        /// </summary>
        [DataMember]
        public bool HighProbCreateReports { get; set; }
        /// <summary>
        /// Gets or sets the LowProbAction.
        /// </summary>
        [DataMember]
        public bool LowProbAction { get; set; }
        /// <summary>
        /// Gets or sets the LowProbCreateReports.
        /// </summary>
        [DataMember]
        public bool LowProbCreateReports { get; set; }
        /// <summary>
        /// Gets or sets the MediumProbAction.
        /// </summary>
        [DataMember]
        public bool MediumProbAction { get; set; }
        /// <summary>
        /// Gets or sets the MediumProbCreateReports.
        /// </summary>
        [DataMember]
        public bool MediumProbCreateReports { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningBodyHigh.
        /// </summary>
        [DataMember]
        public bool SpamWarningBodyHigh { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningBodyLow.
        /// </summary>
        [DataMember]
        public bool SpamWarningBodyLow { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningBodyMedium.
        /// </summary>
        [DataMember]
        public bool SpamWarningBodyMedium { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningSubjectHigh.
        /// </summary>
        [DataMember]
        public bool SpamWarningSubjectHigh { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningSubjectLow.
        /// </summary>
        [DataMember]
        public bool SpamWarningSubjectLow { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningSubjectMedium.
        /// </summary>
        [DataMember]
        public bool SpamWarningSubjectMedium { get; set; }
        /// <summary>
        /// Gets or sets the UseBlacklist.
        /// </summary>
        [DataMember]
        public bool UseBlacklist { get; set; }
        /// <summary>
        /// Gets or sets the UseWhitelist.
        /// </summary>
        [DataMember]
        public bool UseWhitelist { get; set; }
        /// <summary>
        /// Gets or sets the WhitelistItems.
        /// </summary>
        [DataMember]
        public bool WhitelistItems { get; set; }
    }
}
