/*
 * Serializable contract pairing an optional mail group id with a recipient string; ToString
 * renders both, and a null MailGroupId prints as nothing after its label.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report {
    [System.Serializable]
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class MailConfigInfo {
        [DataMember]
        public int? MailGroupId { get; set; }
        [DataMember]
        public string Recipient { get; set; }

        public override string ToString() {
            return "MailGroupId: " + MailGroupId + ", Recipient: " + Recipient;
        }
    }
}
