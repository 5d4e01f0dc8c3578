using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The exchange anti spam settings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ExchangeAntiSpamSettings
    {
        /// <summary>
        /// Gets or sets the BlacklistItems.
        /// </summary>
        [DataMember]
        public List<AntiSpamListItem> BlacklistItems { get; set; }
        /// <summary>
        /// Gets or sets the Enabled.
        /// </summary>
        [DataMember]
        public bool? Enabled { get; set; }
        /// <summary>
        /// Gets or sets the HighProbAction.
        /// </summary>
        [DataMember]
        public int? HighProbAction { get; set; }
        /// <summary>
        /// Gets or sets the HighProbCreateReports.
        /// </summary>
        [DataMember]
        public bool? HighProbCreateReports { get; set; }
        /// <summary>
        /// Gets or sets the LowProbAction.
        /// </summary>
        [DataMember]
        public int? LowProbAction { get; set; }
        /// <summary>
        /// Gets or sets the LowProbCreateReports.
        /// </summary>
        [DataMember]
        public bool? LowProbCreateReports { get; set; }
        /// <summary>
        /// Gets or sets the MediumProbAction.
        /// </summary>
        [DataMember]
        public int? MediumProbAction { get; set; }
        /// <summary>
        /// Gets or sets the MediumProbCreateReports.
        /// </summary>
        [DataMember]
        public bool? MediumProbCreateReports { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningBodyHigh.
        /// </summary>
        [DataMember]
        public string SpamWarningBodyHigh { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningBodyLow.
        /// </summary>
        [DataMember]
        public string SpamWarningBodyLow { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningBodyMedium.
        /// </summary>
        [DataMember]
        public string SpamWarningBodyMedium { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningSubjectHigh.
        /// </summary>
        [DataMember]
        public string SpamWarningSubjectHigh { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningSubjectLow.
        /// </summary>
        [DataMember]
        public string SpamWarningSubjectLow { get; set; }
        /// <summary>
        /// Gets or sets the SpamWarningSubjectMedium.
        /// </summary>
        [DataMember]
        public string SpamWarningSubjectMedium { get; set; }
        /// <summary>
        /// Gets or sets the UseBlacklist.
        /// </summary>
        [DataMember]
        public bool? UseBlacklist { get; set; }
        /// <summary>
        /// Gets or sets the UseWhitelist.
        /// </summary>
        [DataMember]
        public bool? UseWhitelist { get; set; }
        /// <summary>
        /// Gets or sets the WhitelistItems.
        /// </summary>
        [DataMember]
        public List<AntiSpamListItem> WhitelistItems { get; set; }
    }
}
