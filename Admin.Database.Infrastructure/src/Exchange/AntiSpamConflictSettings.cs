/*
 * Holds a flat set of boolean flags, one per anti-spam setting, which travels as a data contract.
 * Every property is a DataMember, so each flag is written out, and a flag missing from the
 * incoming data keeps the bool default of false. The class has no logic, so any meaning a flag has
 * comes from the code that sets and reads it.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange
{
    [DataContract]
    public class AntiSpamConflictSettings
    {
        /// <summary>
        /// The flags are plain bool rather than bool?, so "not set" and "false" look the same to
        /// whoever reads this object.
        /// </summary>
        [DataMember]
        public bool BlacklistItems { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public bool HighProbAction { get; set; }

        [DataMember]
        public bool HighProbCreateReports { get; set; }

        [DataMember]
        public bool LowProbAction { get; set; }

        [DataMember]
        public bool LowProbCreateReports { get; set; }

        [DataMember]
        public bool MediumProbAction { get; set; }

        [DataMember]
        public bool MediumProbCreateReports { get; set; }

        [DataMember]
        public bool SpamWarningBodyHigh { get; set; }

        [DataMember]
        public bool SpamWarningBodyLow { get; set; }

        [DataMember]
        public bool SpamWarningBodyMedium { get; set; }

        [DataMember]
        public bool SpamWarningSubjectHigh { get; set; }

        [DataMember]
        public bool SpamWarningSubjectLow { get; set; }

        [DataMember]
        public bool SpamWarningSubjectMedium { get; set; }

        [DataMember]
        public bool UseBlacklist { get; set; }

        [DataMember]
        public bool UseWhitelist { get; set; }

        [DataMember]
        public bool WhitelistItems { get; set; }
    }
}
